/*
 * Shows the date point total. Awake subscribes to changes of "key_date_point", redraws the text,
 * and adds every rise into TotalDatePoint.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class UIDatePoint : MonoBehaviour
{
	private const float DPS_UPDATE = 1f;

	public Sprite[] numberSprites;

	public Transform tmNumbers;

	public Image[] integer;

	public Image[] fraction;

	public GameObject dot;

	public Image unit;

	public Text txtPoint;

	private double lastDatePoint;

	public static UIDatePoint Instance
	{
		get;
		private set;
	}

	private void Awake()
	{
		Instance = this;
		lastDatePoint = AppData.DatePoint;
		UserDataManager.AddValueChangedHandler("key_date_point", delegate(object value)
		{
			double datePoint = (double)value;
			Refresh(datePoint);
			// Only rises are added, so spending never lowers the total. lastDatePoint is then
			// reread from AppData.
			if (datePoint - lastDatePoint > 0.0)
			{
				AppData.TotalDatePoint += datePoint - lastDatePoint;
			}
			lastDatePoint = AppData.DatePoint;
		});
		Refresh(AppData.DatePoint);
	}

	private void Refresh(double value)
	{
		// Each character is followed by a space, so "12" becomes "1 2 ".
		char[] chars = Utils.ToMetricPrefixString(value).ToCharArray();
		StringBuilder stringBuilder = new StringBuilder();
		foreach (char c in chars)
		{
			stringBuilder.Append(c);
			stringBuilder.Append(" ");
		}
		txtPoint.text = stringBuilder.ToString();
	}
}
