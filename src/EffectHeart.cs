/*
 * Heart effect that grows linearly from almost zero to full size over half a second at a slightly
 * randomised position, then deactivates itself.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;

public class EffectHeart : EffectBase
{
    private const float OFFSET = 0.5f;

    public override void Show(Vector3 position)
    {
        position += new Vector3(UnityEngine.Random.Range(-OFFSET, OFFSET), UnityEngine.Random.Range(-OFFSET, OFFSET), 0);

        base.Show(position);
    }

    protected override IEnumerator AnimShow()
    {
        if (End == false)
            yield break;

        End = false;

        float time = 0;
        float duration = 0.5f;

        while (time < duration)
        {
            // Scale is applied before the wait, so the first frame shows about 0.01; at t = 0.25
            // it is about 0.505.
            tm.localScale = Vector3.one * Mathf.Lerp(0.01f, 1f, time / duration);

            yield return new WaitForFixedUpdate();

            time += Time.fixedDeltaTime;
        }

        gameObject.SetActive(false);
        End = true;
    }
}
