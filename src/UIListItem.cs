using UnityEngine;

// Base of every list cell; ListPanel calls UpdateData with the cell's index.
public class UIListItem : MonoBehaviour
{
	public virtual void UpdateData(int index)
	{
	}
}
