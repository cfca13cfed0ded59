/*
 * Shows a set of trip places and lets the player spend AppData.Ticket to open TripPanel for the
 * checked one. Awake fills each UIPolaroidItem from the place entry at the same position. Selected
 * records the index of the checked item, and GetBackground later returns that place's background
 * sprite. The show and hide coroutines scale tmPolaroid between 1.5 and 1 while fading the
 * CanvasGroup, then call EndShow or EndHide.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PolaroidPanel : BasePanel
{
	[System.Serializable]
	public class TripPlace
	{
		public string name;
		public Sprite photo;
		public Sprite background;
	}
	/// <summary>
	/// Amount taken from AppData.Ticket for each trip in OnBtnPolaroid.
	/// </summary>
	public const int Price = 1;
	public static PolaroidPanel Instance
	{
		get;
		private set;
	}
	public Transform tmPolaroid;

	public TripPlace[] place;

	public int Selected
	{
		get;
		private set;
	}

	private CanvasGroup group;
	
	private UIPolaroidItem[] items;

	protected override void Awake()
	{
		base.Awake();

		Instance = this;

		group = GetComponent<CanvasGroup>();

		// Items pair with place by child order, so item i shows place[i] and place needs at least
		// as many entries as there are items.
		items = tmPolaroid.GetComponentsInChildren<UIPolaroidItem>();
		for(int i = 0; i < items.Length; i++)
		{
			items[i].UpdateData(place[i].photo, place[i].name);
		}
	}

	protected override IEnumerator AnimShow()
	{
		Vector3 scale = Vector3.one * 1.5f;
		float time = 0;
		while(time < DURATION)
		{
			tmPolaroid.localScale = scale;
			yield return new WaitForFixedUpdate();
			time += Time.fixedDeltaTime;
			// Sine ease-out; at half of DURATION f is about 0.71, so alpha is 0.71 and the scale
			// is about 1.15.
			float f = Mathf.Sin( time / DURATION * Mathf.PI * 0.5f );
			group.alpha = f;
			scale = Vector3.one * Mathf.Lerp(1.5f, 1, f);
		}
		tmPolaroid.localScale = Vector3.one;
		EndShow();
	}

	protected override IEnumerator AnimHide()
	{
		Vector3 scale = Vector3.one;

		float time = 0;
		while(time < DURATION)
		{
			tmPolaroid.localScale = scale;
			yield return new WaitForFixedUpdate();
			time += Time.fixedDeltaTime;
			float f = Mathf.Sin( time / DURATION * Mathf.PI * 0.5f );
			group.alpha = 1f - f;
			scale = Vector3.one * Mathf.Lerp(1, 1.5f, f);
		}
		tmPolaroid.localScale = Vector3.one * 1.5f;

		EndHide();
	}

	public void OnBtnPolaroid(bool value)
	{
		// Only the toggle turning on acts, and Selected is set before the cost check, so it
		// changes even when the player cannot pay.
		if(value)
		{
			for(int i = 0; i < items.Length; i++)
			{
				if(items[i].IsChecked)
				{
					Selected = i;
					break;
				}
			}
			if(AppData.Ticket < Price)
			{
				UIMessage.Instance.Show(GoogleDocsLocalization.Instance.Get("not_enough_ticket"), 3);
				return;
			}
			AppData.Ticket -= Price;
			TripPanel.Instance.Show();
		}
	}

	public Sprite GetBackground()
	{
		return place[Selected].background;
	}
}
