/*
 * Gives the four garage models a matching colour and fades in the attached audio. One random index
 * picks the material at that position from each of the four palettes, and it goes into material
 * slot 0 of each garage. Each frame, the AudioSource volume eases toward 1.
 */
using UnityEngine;

public class GarageColors : MonoBehaviour
{
	public GameObject garage1, garage2, garage3, garage4;
	public Material[] garage1Colors, garage2Colors, garage3Colors, garage4Colors;
	AudioSource mySource;

	void Start ()
	{
		// The index is drawn from garage1Colors alone, so the other three palettes need at least
		// as many entries.
		int rand = Random.Range (0, garage1Colors.Length);

		// Renderer.materials returns a copy of the array, so the edited array has to be assigned
		// back.
		Material[] mats = garage1.GetComponent<Renderer> ().materials;
		mats [0] = garage1Colors [rand];
		garage1.GetComponent<Renderer> ().materials = mats;

		mats = garage2.GetComponent<Renderer> ().materials;
		mats [0] = garage2Colors [rand];
		garage2.GetComponent<Renderer> ().materials = mats;

		mats = garage3.GetComponent<Renderer> ().materials;
		mats [0] = garage3Colors [rand];
		garage3.GetComponent<Renderer> ().materials = mats;

		mats = garage4.GetComponent<Renderer> ().materials;
		mats [0] = garage4Colors [rand];
		garage4.GetComponent<Renderer> ().materials = mats;

		mySource = GetComponent<AudioSource> ();
	}

	void Update ()
	{
		// At 30 fps the factor is about 0.5 × 0.033 ≈ 0.017, so each frame closes roughly 1.7% of
		// the remaining gap to full volume.
		mySource.volume = Mathf.Lerp (mySource.volume, 1, 0.5f * Time.deltaTime);
	}

}
