/*
 * Controls a pedestrian's walking animation through the Animator bool "walking". Other code starts
 * it with StartPedestrian. Touching a collider tagged "Stop" ends it and disables the MoveForward
 * and SmartPedestrian components.
 */
using UnityEngine;

public class PedestrianRoadSign : MonoBehaviour {

	Animator animator;

	// Use this for initialization
	void Start () 
	{	
		// The Animator is cached here, so StartPedestrian depends on Start having already run.
		animator = gameObject.GetComponent<Animator>();
		animator.SetBool("walking",false);
	}
	
	// Update is called once per frame
	void Update () 
	{

	}

	public void StartPedestrian()
	{
		animator.SetBool("walking",true);
	}

	public void StopPedestrin()
	{
		animator.SetBool("walking",false);
	}

	void OnTriggerEnter(Collider col)
	{
		Debug.Log("pedestrian collided with "+col.gameObject.tag + " " + col.gameObject.name);
		if (col.gameObject.tag == "Stop") 
		{
			StopPedestrin();
			gameObject.GetComponent<MoveForward>().enabled =false;
			gameObject.GetComponent<SmartPedestrian>().enabled =false;
		}
	}
}
