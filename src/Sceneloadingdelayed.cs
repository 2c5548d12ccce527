/*
 * After a 0.6 s wait on start, adds the scene named NextScenename on top of the scenes already
 * open.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Sceneloadingdelayed : MonoBehaviour
{
	public string NextScenename;

	private void Start()
	{
		base.StartCoroutine(this.Sceneload());
	}

	private void LoadNextScene()
	{
	}

	private IEnumerator Sceneload()
	{
		yield return new WaitForSeconds(0.6f);
		SceneManager.LoadScene(this.NextScenename, LoadSceneMode.Additive);
		yield break;
	}
}
