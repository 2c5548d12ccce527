/*
 * Start and Update are empty, so this component does nothing when attached.
 */
using UnityEngine;

public class TrafficContrll : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
