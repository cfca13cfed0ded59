/*
 * Plays a timed boss-intro animation on a fixed set of UI images and one Text, using coroutines
 * that scale, slide and fade them, then switch them off. Show restarts the whole sequence, and
 * IsShowing is true from the start of the sequence until its final wait ends. Every tween advances
 * time by Time.deltaTime while yielding on WaitForFixedUpdate, and eases with sin(t/duration·π/2),
 * which rises fast and settles at the end.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BossEffect : MonoBehaviour
{
    public static BossEffect Instance
    { get; private set; }

    public Image[] imgEffect;
    public Text txt;

    public bool IsShowing
    { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    public void Show()
    {
        // Stops every coroutine on this component, including the effect tweens from a previous
        // Show, so two sequences never drive the same images at once.
        StopAllCoroutines();
        StartCoroutine(AnimBoss());
    }

    IEnumerator AnimBoss()
    {
        IsShowing = true;

        // Slots 2 and 3 must be the left and right sliding images, and slots 0 and 1 the burst
        // images; imgEffect needs at least four entries.
        StartCoroutine(AnimEffect3(imgEffect[2], true));
        StartCoroutine(AnimEffect3(imgEffect[3], false));
        StartCoroutine(AnimEffect4(txt));

        // Staggered starts: slides and text at 0s, image 0 at 0.1s, image 1 at 0.3s; IsShowing
        // drops at 2.3s, after every tween has finished (the longest, the text, ends near 1.95s).
        yield return new WaitForSeconds(0.1f);

        StartCoroutine(AnimEffect(imgEffect[0]));

        yield return new WaitForSeconds(0.2f);

        StartCoroutine(AnimEffect(imgEffect[1]));

        yield return new WaitForSeconds(2f);

        IsShowing = false;
    }

    IEnumerator AnimEffect(Image img)
    {
        float time = 0;
        float duration = 0.75f;

        img.gameObject.SetActive(true);
        img.transform.localScale = Vector3.one;

        while (time < duration)
        {
            yield return new WaitForFixedUpdate();

            time += Time.deltaTime;
            // Grows from nothing to 175× scale with ease-out; for example, halfway (time 0.375)
            // gives sin(π/4)·175 ≈ 124.
            img.transform.localScale = Vector3.one * Mathf.Sin(time / duration * Mathf.PI * 0.5f) * 175;
        }

        img.gameObject.SetActive(false);
    }

    IEnumerator AnimEffect2(Image img)
    {
        float time = 0;
        float duration = 0.75f;

        img.gameObject.SetActive(true);
        img.transform.localScale = Vector3.one;

        Color color = Color.white;
        color.a = 0;
        img.color = color;

        while (time < duration)
        {
            yield return new WaitForFixedUpdate();

            time += Time.deltaTime;
            // Phase one shrinks from 1 to 0.75 while fading in; phase two grows to 2 while fading
            // out, 1.25s in total.
            img.transform.localScale = Vector3.one * Mathf.Lerp(1f, 0.75f, Mathf.Sin(time / duration * Mathf.PI * 0.5f));

            color.a = Mathf.Sin(time / duration * Mathf.PI * 0.5f);
            img.color = color;
        }

        time = 0;
        duration = 0.5f;

        while (time < duration)
        {
            yield return new WaitForFixedUpdate();

            time += Time.deltaTime;
            img.transform.localScale = Vector3.one * Mathf.Lerp(0.75f, 2f, Mathf.Sin(time / duration * Mathf.PI * 0.5f));

            color.a = 1 - Mathf.Sin(time / duration * Mathf.PI * 0.5f);
            img.color = color;
        }

        img.gameObject.SetActive(false);
    }

    IEnumerator AnimEffect3(Image img, bool left)
    {
        float time = 0;
        float duration = 1f;

        img.gameObject.SetActive(true);
        Vector3 pos = img.transform.localPosition;
        // The start side depends on left: the left image enters from x = -1000 and later leaves
        // toward +1000, and the right image does the reverse, so the two cross over.
        pos.x = left ? -1000 : 1000;

        while (time < duration)
        {
            yield return new WaitForFixedUpdate();

            time += Time.deltaTime;
            pos.x = Mathf.Lerp(left ? -1000 : 1000, 0, Mathf.Sin(time / duration * Mathf.PI * 0.5f));
            img.transform.localPosition = pos;
        }

        // Holds at the centre for half a second before sliding out, for a total of about 2s.
        yield return new WaitForSeconds(.5f);

        time = 0;
        duration = 0.5f;

        while (time < duration)
        {
            yield return new WaitForFixedUpdate();

            time += Time.deltaTime;
            pos.x = Mathf.Lerp(0, left ? 1000 : -1000, Mathf.Sin(time / duration * Mathf.PI * 0.5f));
            img.transform.localPosition = pos;
        }

        img.gameObject.SetActive(false);
    }

    IEnumerator AnimEffect4(Text txt)
    {
        float time = 0;
        float duration = 0.75f;

        txt.gameObject.SetActive(true);
        txt.transform.localScale = Vector3.one;

        Color color = Color.white;
        color.a = 0;
        txt.color = color;

        while (time < duration)
        {
            yield return new WaitForFixedUpdate();

            time += Time.deltaTime;
            // Fades in while shrinking from 1.5 to 1 over 0.75s, holds 0.5s, then grows back to
            // 1.5 while fading out over 0.7s.
            txt.transform.localScale = Vector3.one * Mathf.Lerp(1.5f, 1f, Mathf.Sin(time / duration * Mathf.PI * 0.5f));

            color.a = Mathf.Sin(time / duration * Mathf.PI * 0.5f);
            txt.color = color;
        }

        yield return new WaitForSeconds(.5f);

        time = 0;
        duration = 0.7f;

        while (time < duration)
        {
            yield return new WaitForFixedUpdate();

            time += Time.deltaTime;
            txt.transform.localScale = Vector3.one * Mathf.Lerp(1f, 1.5f, Mathf.Sin(time / duration * Mathf.PI * 0.5f));

            color.a = 1 - Mathf.Sin(time / duration * Mathf.PI * 0.5f);
            txt.color = color;
        }

        txt.gameObject.SetActive(false);
    }
}
