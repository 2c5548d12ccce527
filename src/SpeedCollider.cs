using UnityEngine;

public class SpeedCollider : MonoBehaviour {

    public GameObject SpeedColliders;

    // Use this for initialization
    void Start () {
        if (RALVENIXGameConstants.gameMode == GameMode.MISSIONS)
        {
            SpeedColliders.SetActive(false);
        }
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
