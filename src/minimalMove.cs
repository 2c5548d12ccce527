/*
 * After StartMove, each frame steps toward the current waypoint by speed times frame time and
 * turns to face it. The index never resets, so a later StartMove does nothing.
 */
using UnityEngine;

// An AI car that waits until started, then drives through its waypoints once.
public class minimalMove : MonoBehaviour
{
	public Transform[] waypoints = new Transform[0];
	public float speed = 10f;
	public bool moving;
	int current;

	public void StartMove ()
	{
		moving = true;
	}

	void Update ()
	{
		if (!moving || current >= waypoints.Length)
			return;
		Vector3 to = waypoints [current].position;
		transform.position = Vector3.MoveTowards (transform.position, to, speed * Time.deltaTime);
		// Skipped at zero offset, where LookRotation would get a zero vector.
		if (to - transform.position != Vector3.zero)
			transform.rotation = Quaternion.LookRotation (to - transform.position);
		if (Vector3.Distance (transform.position, to) < 0.01f)
			current++;
		if (current >= waypoints.Length)
			moving = false;
	}
}
