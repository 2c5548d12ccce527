/*
 * A component whose only method, Update, is empty, so it does nothing per frame.
 */
using UnityEngine;

public class SceneMode : MonoBehaviour
{
 
    void Update()
    {
   
    }
}
