using UnityEngine;

public class RotateObject : MonoBehaviour
{
    public int spinSpeed = 30;
    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Scaling by deltaTime makes spinSpeed mean degrees per second about Z, whatever the frame
        // rate.
        transform.Rotate(0, 0, spinSpeed * Time.deltaTime);
    }
}
