/*
 * State shared by the second example's cells: a press callback and the selected index.
 */
namespace UnityEngine.UI.Extensions.Examples
{
using System;

public class Example02ScrollViewContext
{
    public Action<Example02ScrollViewCell> OnPressedCell;
    public int SelectedIndex;
}
}
