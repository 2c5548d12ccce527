/*
 * On start, fills the example scroll view with twenty cells, "Cell 0" to "Cell 19".
 */
using System.Linq;
using UnityEngine;

namespace UnityEngine.UI.Extensions.Examples
{
public class Example01Scene : MonoBehaviour
{
    [SerializeField] Example01ScrollView scrollView = default;

    void Start()
    {
        var dataList = Enumerable
            .Range(0, 20)
            .Select(i => new Example01CellDto { Message = $"Cell {i}" })
            .ToList();

        scrollView.UpdateData(dataList);
    }
}
}
