using UnityEngine;

// A music AudioSource that follows the music volume and the "MUSIC_STATE" switch (missing = on).
public class ControlMusic : MonoBehaviour
{
	void Start ()
	{
		UpdateVolume ();
	}

	public void UpdateVolume ()
	{
		AudioSource source = GetComponent<AudioSource> ();
		source.volume = RALVENIXGameConstants.music;
		source.mute = PlayerPrefs.GetInt ("MUSIC_STATE", 1) == 0;
	}
}
