/*
 * Base for pooled on-screen effects: Show places the object, activates it and starts the AnimShow
 * coroutine that subclasses override. End reports whether no animation is running. Info groups the
 * settings and pool list for one effect type.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class EffectBase : MonoBehaviour
{
    protected Transform tm;

    [Serializable]
    public class Info
    {
        public string name;
        public string prefab;
        public Transform parent;

        public List<EffectBase> pool;
        public int current;
        public int prewarm;
    }

    private bool end = true;
    public bool End { get { return end; } protected set { end = value; } }

    public Vector3 Position
    { get { return tm.position; } set { tm.position = value; } }

    protected virtual void Awake()
    {
        tm = transform;
    }

    public virtual void Show(Vector3 position)
    {
        tm.position = position;
        // The object must be active before StartCoroutine, because Unity cannot start coroutines
        // on an inactive GameObject.
        gameObject.SetActive(true);
        End = true;

        StartCoroutine(AnimShow());
    }

    protected virtual IEnumerator AnimShow()
    {
        yield break;
    }
}
