/*
 * Floating damage number: it jitters the spawn point, shows the current attack point as text, and
 * pops in scale while fading out before deactivating itself.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;

public class EffectDamage : EffectBase
{
    private const float OFFSET = 0.5f;

    public float duration;

    private Text txtDamage;

    public double Damage { set { txtDamage.text = value.ToMetricPrefixString(); } }

    protected override void Awake()
    {
        base.Awake();

        txtDamage = GetComponent<Text>();
    }

    public override void Show(Vector3 position)
    {
        // Random offset of up to ±0.5 on x and y, so repeated hits at one point do not stack
        // exactly.
        position += new Vector3(UnityEngine.Random.Range(-OFFSET, OFFSET), UnityEngine.Random.Range(-OFFSET, OFFSET), 0);
        txtDamage.text = AppData.AttackPoint.ToMetricPrefixString();
        tm.localScale = Vector3.one;
        // Reset on every Show, so the public field always returns to 0.3s per appearance.
        duration = 0.3f;

        base.Show(position);
    }

    protected override IEnumerator AnimShow()
    {
        if (End == false)
            yield break;

        End = false;

        float time = 0;

        Color color = txtDamage.color;
        color.a = 1;
        txtDamage.color = color;

        while (time < duration)
        {
            yield return new WaitForFixedUpdate();

            time += Time.fixedDeltaTime;
            // sin(t/d·π) peaks mid-animation: at t = 0.15 of 0.3 the scale is 1.5 and alpha is
            // 0.5, then the scale returns to 1 as alpha reaches 0.
            tm.localScale = Vector3.one * Mathf.Lerp(1f, 1.5f, Mathf.Sin(time / duration * Mathf.PI));
            color.a = 1 - time / duration;
            txtDamage.color = color;
        }

        gameObject.SetActive(false);
        End = true;
    }
}
