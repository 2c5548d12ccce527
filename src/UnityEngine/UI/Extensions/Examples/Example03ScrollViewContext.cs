/*
 * State shared by the third example's cells: a press callback and the selected index.
 */
namespace UnityEngine.UI.Extensions.Examples
{
using System;

public class Example03ScrollViewContext
{
    public Action<Example03ScrollViewCell> OnPressedCell;
    public int SelectedIndex;
}
}
