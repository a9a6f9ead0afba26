using UnityEngine;

/// <summary>
/// Base class for scrollable list rows used in the RecyclingListView.
/// Only manages the current row property assignment.
/// </summary>
[RequireComponent(typeof(RectTransform))]
public class RecyclingListViewItem : MonoBehaviour
{
	/// <summary>
	/// Set only by NotifyCurrentAssignment; it stays null and zero until the list first assigns
	/// this row.
	/// </summary>
	private RecyclingListView parentList;
	private int currentRow;

	// Cached rect transform component.
	private RectTransform rectTransform;


	public RecyclingListView ParentList
	{
		get { return parentList; }
	}


	public int CurrentRow
	{
		get { return currentRow; }
	}


	/// <summary>
	/// The lazy getter also serves callers that run before Awake. RequireComponent guarantees
	/// GetComponent finds a RectTransform.
	/// </summary>
	public RectTransform RectTransform
	{
		get
		{
			// lazy cache the rect transform to avoid extra GetComponent() calls
			if (rectTransform == null)
			{
				rectTransform = GetComponent<RectTransform>();
			}
			return rectTransform;
		}
	}


	protected virtual void Awake()
	{
		// Cache this transforms once so subsequent calls are fast.
		rectTransform = GetComponent<RectTransform>();

	}


	/// <summary>
	/// Overrides should call base so that ParentList and CurrentRow stay in step with the row
	/// shown.
	/// </summary>
	public virtual void NotifyCurrentAssignment(RecyclingListView v, int row)
	{
		this.parentList = v;
		this.currentRow = row;
	}
}
