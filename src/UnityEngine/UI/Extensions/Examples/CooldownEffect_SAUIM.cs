/*
 * Sets a SoftMaskScript cutoff each frame from a cooldown button's progress.
 */
using UnityEngine;

namespace UnityEngine.UI.Extensions.Examples
{
	[RequireComponent( typeof( SoftMaskScript ) )]
	public class CooldownEffect_SAUIM : MonoBehaviour
	{
		public CooldownButton cooldown;

		private SoftMaskScript sauim;

		// Use this for initialization
		void Start()
		{
			if( cooldown == null )
				Debug.LogError( "Missing Cooldown Button assignment" );

			sauim = GetComponent<SoftMaskScript>();
		}

		// Update is called once per frame
		void Update()
		{
			// Elapsed over timeout, clamped by Lerp to 0..1: 1.5 s of a 3 s cooldown gives 0.5.
			sauim.CutOff = Mathf.Lerp( 0, 1, cooldown.CooldownTimeElapsed / cooldown.CooldownTimeout );
		}
	}
}
