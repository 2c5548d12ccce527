using UnityEngine;

/// <summary>
/// Placeholder component with no behaviour; remote values are loaded by RALVENIXDynamic.
/// </summary>
public class RALVENIXFirebaseRemoteConfig : MonoBehaviour {

    // Use this for initialization
    void Start () {
    }
}
