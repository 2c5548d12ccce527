using UnityEngine;

// A sound-effect AudioSource that follows the SFX volume and the "SFX_STATE" switch (missing = on).
public class ControlSFX : MonoBehaviour
{
	void Start ()
	{
		UpdateVolume ();
	}

	public void UpdateVolume ()
	{
		AudioSource source = GetComponent<AudioSource> ();
		source.volume = RALVENIXGameConstants.sfx;
		source.mute = PlayerPrefs.GetInt ("SFX_STATE", 1) == 0;
	}
}
