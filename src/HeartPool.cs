/*
 * Reuses inactive heart objects, instantiating more under this object when all are busy. Each
 * heart flies for 0.75 s of fixed steps from a random point near the pool to the love point
 * counter, where it adds its value and plays a sound.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Hearts that fly to the love point counter and add their value when they get there.
/// </summary>
public class HeartPool : MonoBehaviour
{
	private const float OFFSET = 1f;
	private const float DURATION = 0.75f;

	public static HeartPool Instance { get; private set; }

	public GameObject prefab;

	private List<GameObject> pool = new List<GameObject>();

	private void Awake()
	{
		Instance = this;
	}

	public void Spawn(double value)
	{
		// A heart is free when inactive. AnimFly activates it before StartCoroutine returns, so
		// the next Spawn cannot pick the same heart.
		GameObject heart = pool.Find(x => !x.activeSelf);
		if (heart == null)
		{
			heart = Instantiate(prefab) as GameObject;
			heart.transform.SetParent(transform, false);
			pool.Add(heart);
		}
		StartCoroutine(AnimFly(heart, value));
	}

	// Hearts in flight are dropped with their value (rebirth).
	public void DespawnAll()
	{
		StopAllCoroutines();
		foreach (GameObject heart in pool)
			heart.SetActive(false);
	}

	private IEnumerator AnimFly(GameObject heart, double value)
	{
		heart.SetActive(true);
		Transform tm = heart.transform;
		Vector3 start = transform.position + new Vector3(Random.Range(-OFFSET, OFFSET), Random.Range(-OFFSET, OFFSET), 0f);
		float time = 0f;
		while (time < DURATION)
		{
			// Sine easing, squared for the lerp: at half time t = sin(π/4) ≈ 0.707, so the heart
			// is halfway along.
			float t = Mathf.Sin(time / DURATION * Mathf.PI * 0.5f);
			tm.position = Vector3.Lerp(start, UIDatePoint.Instance.transform.position, t * t);
			yield return new WaitForFixedUpdate();
			time += Time.fixedDeltaTime;
		}
		heart.SetActive(false);
		AppData.DatePoint += value;
		SoundManager.Instance.Play("heart_get");
	}
}
