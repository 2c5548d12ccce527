// Stands in for the UI Extensions library's example cell Example01ScrollViewCell.
namespace UnityEngine.UI.Extensions.Examples
{
	public class Example01ScrollViewCell : FancyScrollViewCell<Example01CellDto>
	{
		[SerializeField] Text message = default;
		[SerializeField] float travel = 600f;

		public override void UpdateContent(Example01CellDto itemData)
		{
			message.text = itemData.Message;
		}

		// Position 0..1 runs the cell from the top of the view to the bottom.
		public override void UpdatePosition(float position)
		{
			transform.localPosition = new Vector3(0f, (0.5f - position) * travel, 0f);
		}
	}
}
