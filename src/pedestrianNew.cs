/*
 * Moves a rigidbody pedestrian along waypoints. Each physics step turns it toward the current
 * waypoint and pushes it forward. Entering a "way" trigger sets the next index from that trigger's
 * name.
 */
using UnityEngine;

public class pedestrianNew : MonoBehaviour {

	public Vector3 teleportPoint;
	public Transform[] waypoints;
	public Rigidbody rb;

	int currentWaypoint;
	GameObject target;
	Vector3 targetDirection;
	Quaternion targetRotation;

	// Use this for initialization
	void Start () 
	{
		rb = GetComponent<Rigidbody>();
	}

	void FixedUpdate () {
		target = waypoints [currentWaypoint].gameObject;
		// The target's height is replaced with the pedestrian's own, so it turns only around the
		// vertical axis.
		targetDirection = new Vector3(target.transform.position.x,transform.position.y,target.transform.position.z) - transform.position;
		targetRotation = Quaternion.LookRotation (targetDirection, Vector3.up);
		
		transform.rotation = Quaternion.Slerp (transform.rotation, targetRotation, Time.deltaTime * 2.0f);
		
		rb.AddForce (transform.forward.normalized * 5000f * Time.deltaTime);
		
	}

	void OnTriggerEnter(Collider col)
	{
		if (col.tag == "way") 
		{
			// The trigger's name must parse as an integer. Example: name "3" with 3 waypoints is
			// out of range and wraps to 0.
			currentWaypoint = System.Convert.ToInt16(col.gameObject.name);
			if (currentWaypoint >= waypoints.Length)
			{
				currentWaypoint = 0;
			}
		}
	}
}
