using UnityEngine;
using UnityEngine.iOS;

public class G2WPNSIOS : MonoBehaviour {
}
