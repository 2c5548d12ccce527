/*
 * Loads a scene in two steps. LoadLevel stores the target name in a static field and opens the
 * "Loading" scene; a Loader's Start then reads that name and loads the scene asynchronously,
 * logging its progress each frame.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class Loader : MonoBehaviour {
    public static Loader loader;
    private static string levelName;

    public Texture2D emptyProgressBar; 
    public Texture2D fullProgressBar;

    private AsyncOperation async;

    public static void LoadLevel(string name, bool showLoading = true)
    {
        levelName = name;
        SceneManager.LoadScene("Loading");
    }

    void Start()
    {
        StartCoroutine("LoadALevel", levelName);
    }

    void Update()
    {
        if (async!=null)
        {
            Debug.Log("async.progress " + async.progress);
        }
    }

    IEnumerator LoadALevel (string levelName)
    {
        async = SceneManager.LoadSceneAsync(levelName);
        yield return async;
    }
}
