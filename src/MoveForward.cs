/*
 * Moves this object forward along its own axis at speed units per second, except while its
 * Animator's base layer is in the state matching the fixed hash.
 */
using UnityEngine;

public class MoveForward : MonoBehaviour
{
	private void Start()
	{
		this.anim = base.GetComponent<Animator>();
	}

	private void Update()
	{
		if (this.anim.GetCurrentAnimatorStateInfo(0).nameHash != 533282942)
		{
			base.transform.Translate(Vector3.forward * Time.deltaTime * this.speed);
		}
	}

	public float speed;

	private Animator anim;

	private static int walkState = Animator.StringToHash("Base.walk");
}
