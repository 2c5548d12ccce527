using UnityEngine;

// Marks the "stars required" label that RateUsButton hides with itself.
public class StarsRequired : MonoBehaviour
{
}
