/*
 * A Car entry sets isActive. When the car leaves an exit-area instance, that instance clears
 * isActive on its parent's TurnRestriction.
 */
using UnityEngine;

public class TurnRestriction : MonoBehaviour
{
    public bool isDetector;
    public bool isActive;
    public bool isExitArea;

    void Start()
    {
    }

    void Update()
    {

    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Car")
        {
            isActive = true;
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == "Car")
        {
            if (isExitArea)
            {
                // The parent must carry a TurnRestriction. The exit area's own isActive stays
                // true.
                transform.parent.GetComponent<TurnRestriction>().isActive = false;
            }
        }
    }
}
