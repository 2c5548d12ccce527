using UnityEngine;

// Garage camera framing for one vehicle type (Resources "CarTypeData/<type>").
public class CarTypeData : ScriptableObject
{
	public Vector3 _camTargetPositon;

	// Default framing when no asset exists for the type: the plain car framing the deals viewer uses.
	public void Init ()
	{
		_camTargetPositon = new Vector3 (-0.43f, -2.06f, -11.95f);
	}
}
