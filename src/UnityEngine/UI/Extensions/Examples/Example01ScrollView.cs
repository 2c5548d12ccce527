/*
 * A scroll view of Example01CellDto items, positioned by a ScrollPositionController.
 */
namespace UnityEngine.UI.Extensions.Examples
{
using System.Collections.Generic;
using UnityEngine;

public class Example01ScrollView : FancyScrollView<Example01CellDto>
{
    [SerializeField] ScrollPositionController scrollPositionController = default;

    void Awake()
    {
        base.Awake();
        // Each position update from the controller is passed to the base UpdatePosition.
        scrollPositionController.OnUpdatePosition.AddListener(UpdatePosition);
    }

    public void UpdateData(List<Example01CellDto> data)
    {
        cellData = data;
        // The controller gets the new count before the contents are redrawn.
        scrollPositionController.SetDataCount(cellData.Count);
        UpdateContents();
    }
}
}
