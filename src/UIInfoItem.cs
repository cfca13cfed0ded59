using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A line of ProposalPanel's info: row 0 dates, 1 trips, 2 the clear state of the girl.
/// </summary>
public class UIInfoItem : MonoBehaviour
{
	public Text txtValue;

	public void UpdateData(int row, int girl)
	{
		int value = row == 0 ? AppData.GetGirlMeet(girl) : row == 1 ? AppData.GetGirlTrip(girl) : AppData.GetGirlClear(girl);
		txtValue.text = value.ToString();
	}
}
