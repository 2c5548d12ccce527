/*
 * When a Car-tagged object enters, each listed Animator is enabled so it starts playing.
 */
using UnityEngine;

public class Train_Trigger : MonoBehaviour
{
    public Animator[] allTrainAnimators;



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
            for (int i = 0; i < allTrainAnimators.Length; i++)
            {
                allTrainAnimators[i].enabled = true;
            }
        }
    }

}
