/*
 * Swaps this object's background sprite. Awake stores the single Instance and shows a random
 * background; Change and ChangeTrip first remember the current sprite, which Restore then puts
 * back.
 */
using UnityEngine;

public class BackgroundManager : MonoBehaviour
{
	public Sprite[] backgrounds;
	public Sprite[] backgroundsTrip;
	private SpriteRenderer sr;
	private Sprite lastBackground;

	private int lastBack = -1;
	private int lastTrip = -1;

	void Awake()
	{
		Instance = this;
		sr = (renderer as SpriteRenderer);
		Change();
	}
	
	public static BackgroundManager Instance
	{
		get;
		private set;
	}
	
	public void Change()
	{
		lastBackground = sr.sprite;

		int next;
		// Redraws until the index differs from the previous pick. lastBack starts at -1, so the
		// first draw may be any index.
		do
		{
			next = Random.Range(0, backgrounds.Length);
		}while (next == lastBack);
		lastBack = next;

		sr.sprite = backgrounds[lastBack];
	}

	public void Change(Sprite sprite)
	{
		lastBackground = sr.sprite;
		sr.sprite = sprite;
	}

	public void ChangeTrip()
	{
		lastBackground = sr.sprite;

		int next;
		do
		{
			next = Random.Range(0, backgroundsTrip.Length);
		}while (next == lastTrip);
		lastTrip = next;

		sr.sprite = backgroundsTrip[lastTrip];
	}

	public void Restore()
	{
		sr.sprite = lastBackground;
	}
}
