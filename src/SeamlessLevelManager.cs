/*
 * Trigger volume that loads and unloads scenes additively as the car drives through it. On Start
 * it loads the tunnel scene additively unless an object named HS_Tunnel_Part already exists. When
 * a Car-tagged collider enters, a fade trigger saves the car's pose and velocity and the camera's
 * pose to GameConstants, then replaces the scene. Otherwise the four flags choose which of the
 * city and road-sign scenes to load now or unload two seconds later. The load coroutines look for
 * a root object by name first, so a scene already present is not loaded twice.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class SeamlessLevelManager : MonoBehaviour
{
   

    public bool createCity;
    public bool createRoadSigns;
    public bool destroyCity;
    public bool destroyRoadSigns;
    public bool isFade;

	void Start ()
    {



        if (GameObject.Find("HS_Tunnel_Part") == null)
        {
            Application.LoadLevelAdditiveAsync("HS_TunnelPart");
        }

    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Car")
        {
            if(isFade)
            {
                print(FindObjectOfType<VehicleControl>().transform.position);
                GameConstants.constants.keepPlayerStats = true;
                // The Car-tagged collider's grandparent is taken as the car, and its Rigidbody
                // supplies the stored velocity.
                GameConstants.constants.playerPos = col.transform.parent.parent.position;
                GameConstants.constants.playerRot = col.transform.parent.parent.eulerAngles;
                GameConstants.constants.cameraPos = Camera.main.transform.position;
                GameConstants.constants.cameraRot = Camera.main.transform.eulerAngles;
                GameConstants.constants.playerVelocity = col.transform.parent.parent.GetComponent<Rigidbody>().velocity;

                // The async load replaces the scene, and build index 140 is then loaded additively
                // on top of it: async too, so it queues behind that load and is not unloaded by it.
                Application.LoadLevelAsync("cityday"); Application.LoadLevelAdditiveAsync(140);

                // Returning here skips all the flag-driven loads and unloads below.
                return;
            }

            if (createCity == true)
            {
                StartCoroutine("LoadCity");
            }

            if (createRoadSigns == true)
            {
                StartCoroutine("LoadRoadSigns");
            }

            if (destroyCity == true)
            {
                // The unload is delayed by 2 seconds through Invoke rather than done on entry.
                Invoke("DestroyCity", 2f);
            }

            if (destroyRoadSigns == true)
            {
                Invoke("DestroyRoadSigns", 2f);
            }

            
        }
    }

    void DestroyCity()
    {
       
        
        SceneManager.UnloadScene("cityday");
        // Clears any further DestroyCity calls queued by repeated entries. Two entries 1 second
        // apart queue two calls, but only the first unloads.
        CancelInvoke("DestroyCity");
    }

    void DestroyRoadSigns()
    {
        SceneManager.UnloadScene("roadsigns");
        CancelInvoke("DestroyRoadSigns");
    }

    IEnumerator LoadCity()
    {
       
      

        if(GameObject.Find("City") == null)
        {
            Application.LoadLevelAdditiveAsync("cityday");
        }

        // The wait only ends the coroutine. The scene load above is started but not awaited.
        yield return new WaitForSeconds(0.01f);
    }

    IEnumerator LoadRoadSigns()
    {
       
       

        if (GameObject.Find("RoadSigns") == null)
        {
            Application.LoadLevelAdditiveAsync("roadsigns");
        }

        yield return new WaitForSeconds(0.01f);
    }
}
