// Stands in for the UI Extensions library's FancyScrollView (cells laid out along a scroll position).
using System.Collections.Generic;

namespace UnityEngine.UI.Extensions
{
	public sealed class FancyScrollViewNullContext
	{
	}

	/// <summary>
	/// There is no loop option: indices before zero or past the data are hidden, not wrapped as the
	/// library's loop setting does.
	/// </summary>
	public abstract class FancyScrollView<TData, TContext> : MonoBehaviour where TContext : class
	{
		[SerializeField] protected float cellInterval = 0.2f;
		[SerializeField] protected float cellOffset = 0.5f;
		[SerializeField] protected GameObject cellBase;
		[SerializeField] protected Transform cellContainer;

		public List<TData> cellData = new List<TData>();
		protected readonly List<FancyScrollViewCell<TData, TContext>> cells = new List<FancyScrollViewCell<TData, TContext>>();
		protected float currentPosition;
		TContext context;

		protected virtual void Awake()
		{
			if (cellBase != null)
				cellBase.SetActive(false);
		}

		protected void SetContext(TContext context)
		{
			this.context = context;
			foreach (var cell in cells)
				cell.SetContext(context);
		}

		protected void UpdateContents()
		{
			UpdatePosition(currentPosition);
		}

		// Cell i shows data index first + i at (index - position) * cellInterval + cellOffset, visible while in 0..1.
		protected void UpdatePosition(float position)
		{
			currentPosition = position;
			if (cellBase == null)
				return;
			int first = Mathf.CeilToInt(position - cellOffset / cellInterval);
			int count = Mathf.FloorToInt(1f / cellInterval) + 1;
			for (int i = 0; i < count; i++)
			{
				if (i == cells.Count)
				{
					GameObject go = Instantiate(cellBase);
					go.transform.SetParent(cellContainer, false);
					var created = go.GetComponent<FancyScrollViewCell<TData, TContext>>();
					created.SetContext(context);
					cells.Add(created);
				}
				var cell = cells[i];
				int index = first + i;
				float cellPosition = (index - position) * cellInterval + cellOffset;
				bool visible = index >= 0 && index < cellData.Count && cellPosition <= 1f;
				cell.gameObject.SetActive(visible);
				if (!visible)
					continue;
				cell.DataIndex = index;
				cell.UpdateContent(cellData[index]);
				cell.UpdatePosition(cellPosition);
			}
		}
	}

	public abstract class FancyScrollView<TData> : FancyScrollView<TData, FancyScrollViewNullContext>
	{
	}
}
