/*
 * Drag-up or shake gesture for attacking: the sprite follows the pointer vertically, and releasing
 * more than THRESHOLD above its start sends it off, otherwise it slides back. Strong device
 * acceleration also sends it off when the girl can attack. Update drives both slides with the
 * restore and gone factors, which count down from 1 to 0 in 0.2s.
 */
using UnityEngine;

public class SwipeAttack : BaseAttack
{
    private static float THRESHOLD = 2.5f;
    private static Vector3 POS_GONE = new Vector3(0, 10, 0);

    private Vector3 screenPoint = Vector3.zero;
    private Vector3 posStart = Vector3.zero;
    private Vector3 posEnd = Vector3.zero;
    private Vector3 offset = Vector3.zero;

    private Transform tm;
    private SpriteRenderer sr;

    private float restore = 0;
    private float gone = 0;

    private bool touched = false;

    protected override void Awake()
    {
        base.Awake();

        tm = transform;
        sr = renderer as SpriteRenderer;

        // Replaces the static default with a value from GoogleDocAPI; it is shared by all
        // instances and serves as both a world-unit distance and an acceleration limit.
        THRESHOLD = GoogleDocAPI.GetValue<float>("Common", 4, 3, 0);
    }

    private void Update()
    {
        float dt = Time.deltaTime;

        if (restore > 0)
        {
            restore -= dt * 5;
            // restore goes 1→0, so the sprite moves from the release point (posEnd) back to
            // posStart; the restore branch runs before the gone branch.
            tm.position = Vector3.Lerp(posStart, posEnd, restore);
        }
        else if (gone > 0)
        {
            gone -= dt * 5;
            // gone goes 1→0, moving the sprite from where it was released to POS_GONE.
            tm.position = Vector3.Lerp(POS_GONE, posEnd, gone);
        }

        // Compares squared magnitudes to avoid a square root; shaking counts as a successful
        // gesture.
        if (Input.acceleration.sqrMagnitude > THRESHOLD * THRESHOLD && girl.CanAttack)
            Gone(true);
    }

    private void OnMouseDrag()
    {
        if (touched == false)
            return;

        var curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);
        var curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;
        // x is pinned to 0, so only vertical dragging moves the sprite.
        curPosition.x = 0;

        tm.position = curPosition;

        // Ends the gesture during the drag once it has gone far enough, without waiting for
        // release.
        if (curPosition.y - posStart.y > THRESHOLD)
            OnMouseUp();
    }

    private void OnMouseDown()
    {
        touched = true;
        // Stores the pointer-to-sprite offset, so the sprite keeps its grip point instead of
        // jumping to the pointer.
        offset = tm.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
    }

    private void OnMouseUp()
    {
        if (touched == false)
            return;

        offset = tm.position - posStart;

        // Only upward travel counts; for example, with THRESHOLD 2.5, a 3-unit rise succeeds and a
        // 2-unit rise slides back.
        if (offset.y > THRESHOLD)
            Gone(true);
        else
        {
            // The slide back starts from wherever the drag left the sprite.
            posEnd = tm.position;
            restore = 1f;
        }
    }

    public override void Gone(bool success)
    {
        posEnd = tm.position;
        gone = 1f;

        if (onGone != null)
            onGone(success);

        // Clearing touched makes later drags and releases do nothing until a new press.
        touched = false;
    }

    public override void Init(OnGone callback)
    {
        base.Init(callback);

        screenPoint = Vector3.zero;
        // posStart is taken from the current transform, so Init must run after the sprite is
        // placed at its resting position.
        posEnd = posStart = tm.position;
        offset = Vector3.zero;

        restore = 0;
        gone = 0;
    }
}
