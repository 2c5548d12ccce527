/*
 * Splash step: caps the frame rate at 30, waits 2 seconds, then loads the "Chapters" scene.
 */
using UnityEngine;
using System.Collections;

public class Introduction : MonoBehaviour
{
	IEnumerator Start ()
	{
		Application.targetFrameRate = 30;
		yield return new WaitForSeconds (2);
		Application.LoadLevel ("Chapters");
	}

	void Update ()
	{

	}
}
