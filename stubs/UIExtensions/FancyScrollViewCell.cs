// Stands in for the UI Extensions library's FancyScrollViewCell (one cell of a FancyScrollView).
namespace UnityEngine.UI.Extensions
{
	public abstract class FancyScrollViewCell<TData, TContext> : MonoBehaviour where TContext : class
	{
		public int DataIndex { get; set; }
		protected TContext Context { get; private set; }

		public void SetContext(TContext context)
		{
			Context = context;
		}

		public abstract void UpdateContent(TData itemData);

		public abstract void UpdatePosition(float position);
	}

	public abstract class FancyScrollViewCell<TData> : FancyScrollViewCell<TData, FancyScrollViewNullContext>
	{
	}
}
