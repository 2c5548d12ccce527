using UnityEngine;

// The garage's car data asset (Resources "CarData/CarData").
public class CarData : ScriptableObject
{
}
