/*
 * Tap attack: each new touch deals the current attack point to the active girl, limited to one
 * accepted tap per 0.01s. While skill 5 is active and a finger is held down, Update also deals a
 * tap every 1/30s. Gone flies the sprite off to POS_GONE over 0.2s and reports to the callback.
 */
using UnityEngine;

public class TapAttack : BaseAttack
{
    private static float THRESHOLD = 2.5f;
    private static Vector3 POS_GONE = new Vector3(0, 15, 0);

    private const float TAP_THRESHOLD = 0.01f;
    private const float intervalObesession = 1f / 30;
    /// <summary>
    /// Static, so the auto-tap time remainder is shared by every TapAttack instance.
    /// </summary>
    private static float timeObesession = 0f;

    private Vector3 worldPoint = Vector3.zero;
    private Vector3 posStart = Vector3.zero;
    private Vector3 posEnd = Vector3.zero;
    private Vector3 offset = Vector3.zero;

    private Transform tm;
    private SpriteRenderer sr;

    private float restore = 0;
    private float gone = 0;
    private float delay = 0;

    protected override void Awake()
    {
        base.Awake();

        tm = transform;
        sr = renderer as SpriteRenderer;

        THRESHOLD = GoogleDocAPI.GetValue<float>("Common", 4, 3, 0);
    }

    private void Update()
    {
        float dt = Time.deltaTime;
        // Time since the last accepted Attack; Attack uses it as a debounce.
        delay += dt;

        if (gone > 0)
        {
            gone -= dt * 5;
            tm.position = Vector3.Lerp(POS_GONE, posEnd, gone);
        }

        if (girl.CanAttack && Input.touchCount > 0 && TripPanel.Instance.Visible == false && HighLowPanel.Instance.Visible == false)
        {
            if (SkillManager.Instance.IsActivated(5))
            {
                timeObesession += dt;
                // Converts the frame time into whole taps and keeps the remainder; for example,
                // frames of 0.05s give one tap, then two on the next frame (0.0167 + 0.05 ≈
                // 0.067).
                while (timeObesession >= intervalObesession)
                {
                    Touch();
                    timeObesession -= intervalObesession;
                }
            }
        }
    }

    public override void Attack()
    {
        // A call within 0.01s of the last accepted one is dropped, and the timer is not reset.
        if (delay <= TAP_THRESHOLD)
            return;

        delay = 0;

        ProcessTouch();
    }

    private void ProcessMouse()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (Touched(Input.mousePosition))
                Touch();
        }
    }

    private void ProcessTouch()
    {
        if (Input.touchCount > 0)
        {
            // Looks at no more than the first two touches, and only the Began phase, so each new
            // finger counts once.
            for (int i = 0; i < Mathf.Min(Input.touchCount, 2); ++i)
            {
                if (Touched(Input.GetTouch(i).position))
                {
                    if (Input.GetTouch(i).phase == TouchPhase.Began)
                        Touch();
                }
            }
        }
    }

    /// <summary>
    /// Accepts any position, so every touch counts as a hit.
    /// </summary>
    private bool Touched(Vector2 pos)
    {
        return true;
    }

    public void Touch()
    {
        GirlManager.Instance.Current.Damage(AppData.AttackPoint, false, false);

        if (SkillManager.Instance.IsActivated(4))
        {
            // The heart value is AttackPoint × Skill.Damage(5) × 0.01 × (1 + real-girl effect);
            // for example, 100 × 20 × 0.01 × 1.5 = 30.
            HeartPool.Instance.Spawn(AppData.AttackPoint * DataManager.Skill.Damage(5) * 0.01f * (1 + GirlManager.Instance.GetRealGirlEffect(AppData.Real.LovePoint)));

            EffectManager.Instance.Effect(EffectManager.eType.SkillKiss);
        }
    }

    public override void Gone(bool success)
    {
        posEnd = tm.position;
        gone = 1f;

        if (onGone != null)
            onGone(success);
    }

    public override void Init(OnGone callback)
    {
        base.Init(callback);

        // Like SwipeAttack, the resting position is read from the transform at Init time.
        posEnd = posStart = tm.position;

        offset = Vector3.zero;

        restore = 0;
        gone = 0;
    }
}
