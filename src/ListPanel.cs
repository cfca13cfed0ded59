/*
 * Provides the base for grid panels whose row count comes from NumberOfCells. It keeps the visible
 * cells in order in one list and disabled cells in a pool for reuse. Create adds cells, from the
 * pool first, or pools surplus ones, then refreshes each visible cell with its position.
 * Subclasses supply the count and may override UpdateCell.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public abstract class ListPanel<TCell> : BasePanel where TCell : UIListItem {
	public abstract int NumberOfCells();

	[SerializeField]
	private TCell cellPrefab;
	/// <summary>
	/// Holds the visible cells; a cell's index here is the index passed to UpdateCell.
	/// </summary>
	protected List<TCell> cells = new List<TCell>(10);
	/// <summary>
	/// Holds disabled cells kept for reuse; they are taken out in the order they were put in.
	/// </summary>
	private List<TCell> pooledCells = new List<TCell>(10);

	public GridLayoutGroup grid;

	public virtual void Create() {
		// For example, with 3 cells and a count of 5, two cells are added. With a count of 1, the
		// first two cells are pooled.
		int currentNumberOfCells = cells.Count;
		int newNumberOfCells = NumberOfCells();

		if (currentNumberOfCells < newNumberOfCells) {
			int numberOfCellsToAdd = newNumberOfCells - currentNumberOfCells;
			for (int i = 0; i < numberOfCellsToAdd; i++) {
				AddCell();
			}
		} else if (newNumberOfCells < currentNumberOfCells) {
			int numberOfCellsToPool = currentNumberOfCells - newNumberOfCells;
			for (int i = 0; i < numberOfCellsToPool; i++) {
				// Always pools from the front; surviving cells shift down and are renamed by
				// position only when re-added, and a re-added cell goes to the grid's end.
				PushPooledCell(0);
			}
		}

		ReloadCells();
	}

    public void Create(int count)
    {
        // Drops both lists and destroys every grid child, then rebuilds the cells from
        // NumberOfCells.
        ClearAllCells();
        Create();
    }

	public virtual void UpdateCell(int index) {
		// Indexes outside the visible list are ignored.
		if (index >= 0 && index < cells.Count) {
            cells[index].UpdateData(index);
		}
	}
	
	private void AddCell() {
		TCell cell;
		if (pooledCells.Count > 0) {
			cell = PopPooledCell();
			// A pooled cell may sit before the surviving ones, so it moves to the end as the list does.
			cell.transform.SetAsLastSibling();
		} else {
			// New cells are made from the prefab, lose the "(Clone)" suffix and go under the grid.
			cell = Object.Instantiate(cellPrefab) as TCell;
			cell.name = cell.name.Replace("(Clone)", string.Empty);
            cell.transform.SetParent(grid.transform);
		}

		int index = cells.Count;
        // Each cell is named after its position in the list, e.g. "Cell3".
        cell.name = string.Format("Cell{0}", index);
		cell.transform.localScale = Vector3.one;

		cells.Add(cell);
	}
	
	public void RemoveAllCells() {
		// Every cell is disabled and kept in the pool rather than destroyed.
		while (cells.Count > 0) {
			PushPooledCell(0);
		}
	}

    public void ClearAllCells()
    {
        // Destroy removes the objects at the end of the frame, so they stay in the hierarchy until
        // then.
        cells.Clear();
        pooledCells.Clear();
        Transform t = grid.transform;
        if (grid != null)
        {
            for (int i = 0; i < t.childCount; i++)
            {
                Destroy(grid.transform.GetChild(i).gameObject);
            }
        }
    }
	
	private void ReloadCells() {
		for (int i = 0; i < cells.Count; i++) {
			UpdateCell(i);
		}
	}
	
	private void PushPooledCell(int cellIndex) {
		// The cell is disabled and pooled before it is removed from the list, because it is read
		// from the list by index.
		cells[cellIndex].gameObject.SetActive(false);
		pooledCells.Add(cells[cellIndex]);
		cells.RemoveAt(cellIndex);
	}
	
	private TCell PopPooledCell() {
		// The pooled cell is enabled again before it is returned.
		pooledCells[0].gameObject.SetActive(true);
		TCell cell = pooledCells[0];
		pooledCells.RemoveAt(0);
		return cell;
	}
}
