/*
 * Wraps the HP slider's value and shows a girl's localized name by key girl_NN, e.g. index 3 reads
 * girl_03.
 */
using UnityEngine;
using UnityEngine.UI;

// The current girl's HP bar and name.
public class UIHP : MonoBehaviour
{
	public static UIHP Instance { get; private set; }

	public Slider barHP;
	public Text txtName;

	public float Value
	{
		get { return barHP.value; }
		set { barHP.value = value; }
	}

	private void Awake()
	{
		Instance = this;
	}

	public void Name(int index)
	{
		txtName.text = GoogleDocsLocalization.Instance.Get(string.Format("girl_{0:00}", index));
	}
}
