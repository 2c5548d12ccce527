using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TickmarkScript : MonoBehaviour
{
	private void Start()
	{
	}

	public void showTickMark()
	{
		// Shows this object for 2 seconds. Overlapping calls each hide it when their own timer
		// ends. It is shown first, as a coroutine cannot start on a hidden object.
		base.gameObject.SetActive(true);
		base.StartCoroutine("show");
	}

	private IEnumerator show()
	{
		base.gameObject.SetActive(true);
		yield return new WaitForSeconds(2f);
		base.gameObject.SetActive(false);
		yield break;
	}
}
