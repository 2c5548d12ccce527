using UnityEngine;

// A barrier gate; ToggleGates opens a closed gate and closes an open one.
public class Gateentry : MonoBehaviour
{
	public bool isOpen;
	public GameObject barrier;

	public void toggleGate ()
	{
		isOpen = !isOpen;
		if (barrier)
			barrier.SetActive (!isOpen);
		Animator anim = GetComponent<Animator> ();
		if (anim)
			anim.SetBool ("open", isOpen);
	}
}
