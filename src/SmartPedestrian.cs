using UnityEngine;

// A pedestrian's crossing behaviour, switched on by PedestrianTrigger and off by PedestrianRoadSign.
public class SmartPedestrian : MonoBehaviour
{
}
