/*
 * Swaps additively loaded scenes as the car drives through a gate. On entry, LoadCity runs after
 * one second: it unloads levelToUnload if that scene is loaded and loads levelToLoad if it is not.
 * When levelToLoad is not loaded yet, a "Loader" scene is also shown additively and removed 1.5
 * seconds later. Start picks the warning messages from the companion choice, and child sensors
 * with isTrigger clear their parent gate's flag on exit.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CityGate : MonoBehaviour {

	private string[] texts = new string[]{"Careful! You’ll ruin the car.", "Ouch! We could’ve gotten hurt."};
	public bool isTriggered, isTrigger,instantGameOver;
	public string levelToLoad;
	public string levelToUnload;

	private bool tunnelLoaded;
	public string msg1,msg2;
	private Image loader;
	public bool used;
	public string commonSceneName;


	// Use this for initialization
	void Start()
	{
		if (GameManager.gameManager != null) 
		{
			if(GameManager.gameManager.CompanionSelect.justin)
			{
				msg1 = "Watch it! You’ll lose a life if you don’t follow the road sign.";
				msg2 = "Careful! You’re down to last life.";
			}
			else
			{
				// The integer overload of Random.Range excludes its upper bound, so either of the
				// two texts can be picked.
				msg1 = texts[Random.Range(0, texts.Length)];
				msg2 = "Careful! You’re down to last life.";
			}
		}
	}

	// Update is called once per frame
	void Update () 
	{
		if (Input.GetKeyDown(KeyCode.H)) 
		{
			UnityEngine.SceneManagement.SceneManager.UnloadScene ("roadsignsnight");
			UnityEngine.SceneManagement.SceneManager.SetActiveScene(UnityEngine.SceneManagement.SceneManager.GetSceneByName(levelToLoad));
		}
		// A four-finger touch loads the city; tunnelLoaded stops this from repeating on every
		// following frame.
		if (!tunnelLoaded &&  Input.touchCount==4) 
		{
			LoadCity();
			tunnelLoaded = true;
		}
	}
	/// <summary>
	/// Scans every scene currently loaded and matches by name; it returns false when none matches.
	/// </summary>
	public bool GetLoadedSceneByName(string name)
	{
        for (int i=0; i< UnityEngine.SceneManagement.SceneManager.sceneCount;i++)
		{
			if (UnityEngine.SceneManagement.SceneManager.GetSceneAt (i).name == name) 
			{
				return true;
			}
		}
		return false;
	}
	void OnTriggerEnter(Collider col)
	{
        if (col.gameObject.tag == "Car")
        {
            Invoke("LoadCity", 1f);
            if (!GetLoadedSceneByName(levelToLoad) && levelToLoad != string.Empty)
            {
                Invoke("StartAnime", 0.3f);
            }
        }
	}
	void StartAnime()
	{
		if(!	GetLoadedSceneByName("Loader"))
		{
			Application.LoadLevelAdditive ("Loader");
		}
		// Scheduled even when Loader was already loaded, so an existing loader scene is also
		// removed after 1.5 seconds.
		Invoke ("StopAnime", 1.5f);
	}
	void StopAnime()
	{
		if (GetLoadedSceneByName ("Loader")) 
		{
			SceneManager.UnloadScene ("Loader");
		}
	}
	void LoadCity()
	{
        // Unloading runs before loading, and an empty name skips its step.
        if (GetLoadedSceneByName(levelToUnload) && levelToUnload != string.Empty)
        {
            UnityEngine.SceneManagement.SceneManager.UnloadScene(levelToUnload);
        }
        if(!GetLoadedSceneByName(levelToLoad) && levelToLoad!=string.Empty)
		{
			Application.LoadLevelAdditive (levelToLoad);
        }
        
        
	}
	void OnTriggerExit(Collider col)
	{
		if (col.gameObject.tag == "Car" && isTrigger) 
		{
			// With isTrigger set, this object is a child sensor and resets the parent CityGate's
			// flag; otherwise it resets its own.
			transform.parent.GetComponent<CityGate> ().isTriggered = false;



		}
		else if (col.gameObject.tag == "Car" && !isTrigger) {

			isTriggered = false;
		}

	}
}
