/*
 * Base for a girl's attack input: it caches the Girl on the same object and stores the callback
 * that subclasses fire from Gone.
 */
using UnityEngine;

public class BaseAttack : MonoBehaviour
{
    protected Girl girl;

    public delegate void OnGone(bool success);
    protected OnGone onGone;

    protected virtual void Awake()
    {
        girl = GetComponent<Girl>();
    }

    public virtual void Init(OnGone callback)
    {
        onGone = callback;
    }

    public virtual void Gone(bool success) {}

    public virtual void Attack() {}
}
