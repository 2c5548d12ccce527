using UnityEngine;

// The player's driving input on the car; rule zones mark it once they have charged a rule.
public class CustomPlayerController : MonoBehaviour
{
	public bool noDamage;
}
