/*
 * Floating love-point label: setting LovePoint formats the value as text, and each Show makes it
 * rise and fade out over half a second before it deactivates.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class EffectLovePoint : EffectBase
{
    private const float OFFSET = 0.5f;

    private double lovePoint;
    public double LovePoint
    {
        get { return lovePoint; }
        set
        {
            lovePoint = value;
            txt.text = lovePoint.ToMetricPrefixString();
        }
    }

    private Text txt;

    protected override void Awake()
    {
        base.Awake();

        txt = GetComponent<Text>();
    }

    public override void Show(Vector3 position)
    {
        tm.localScale = Vector3.one;

        base.Show(position);
    }

    protected override IEnumerator AnimShow()
    {
        if (End == false)
            yield break;

        End = false;

        float time = 0;
        float duration = 0.5f;
        // The base y is captured per run; base.Show resets the world position first, so the rise
        // never accumulates across reuses.
        Vector3 pos = tm.localPosition;
        float y = pos.y;
        Color color = txt.color;
        color.a = 1;
        txt.color = color;

        while (time < duration)
        {
            yield return new WaitForFixedUpdate();

            time += Time.fixedDeltaTime;
            // The text starts 50 units above the base and eases up to 100 units, while alpha falls
            // linearly; halfway (0.25s) it is about 85 units up at alpha 0.5.
            pos.y = y + Mathf.Lerp(50f, 100f, Mathf.Sin(time / duration * Mathf.PI * 0.5f));
            tm.localPosition = pos;

            color.a = 1 - time / duration;
            txt.color = color;
        }
        
        gameObject.SetActive(false);
        End = true;
    }
}
