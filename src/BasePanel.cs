using System.Collections;
using UnityEngine;

/// <summary>
/// Base of the full-screen panels. A panel starts hidden; Show activates it and plays AnimShow,
/// Hide plays AnimHide and then deactivates it. The animations must end with EndShow / EndHide.
/// </summary>
public class BasePanel : MonoBehaviour
{
	protected const float DURATION = 0.3f;

	public bool Visible { get; protected set; }

	private Coroutine hiding;

	protected virtual void Awake()
	{
	}

	// A panel shown before its first frame stays shown; the others start hidden without a hide.
	protected virtual void Start()
	{
		if (!Visible)
			gameObject.SetActive(false);
	}

	protected virtual void Update()
	{
	}

	// A show ends a hide still running, so a panel reopened at once stays on.
	public virtual void Show()
	{
		if (hiding != null)
			StopCoroutine(hiding);
		BeginShow();
		StartCoroutine(AnimShow());
	}

	public virtual void Hide()
	{
		Visible = false;
		hiding = StartCoroutine(AnimHide());
	}

	public void Hide(bool immediately)
	{
		if (immediately)
		{
			Visible = false;
			EndHide();
		}
		else
			Hide();
	}

	protected virtual void BeginShow()
	{
		Visible = true;
		gameObject.SetActive(true);
	}

	protected virtual void EndShow()
	{
	}

	protected virtual void EndHide()
	{
		gameObject.SetActive(false);
	}

	protected virtual IEnumerator AnimShow()
	{
		EndShow();
		yield break;
	}

	protected virtual IEnumerator AnimHide()
	{
		EndHide();
		yield break;
	}
}
