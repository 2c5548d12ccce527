using UnityEngine;

public class ShadowHandler : MonoBehaviour
{

	// Start is called before the first frame update
	void Start()
    {
        // Start runs only once, so later reactivation by other code stays visible.
        this.gameObject.SetActive(false);
    }
}
