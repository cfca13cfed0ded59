using UnityEngine;

// The tutorial hand: it taps up and down at Position (local to its parent).
public class UITutorialHand : MonoBehaviour
{
	private Vector3 position;

	public Vector3 Position
	{
		get { return position; }
		set { position = value; transform.localPosition = value; }
	}

	private void Awake()
	{
		position = transform.localPosition;
	}

	private void Update()
	{
		transform.localPosition = position + Vector3.up * Mathf.PingPong(Time.time * 40f, 10f);
	}
}
