/*
 * A click sends the assigned HorizontalScrollSnap to the screen numbered Page. Nothing happens
 * when hss is unassigned.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI.Extensions
{
	public class PaginationScript : MonoBehaviour, IPointerClickHandler
	{

		#region IPointerClickHandler implementation

		public void OnPointerClick (PointerEventData eventData)
		{
			if (hss != null)
				hss.GoToScreen (Page);
		}

		#endregion

		public HorizontalScrollSnap hss;
		public int Page;
	}
}
