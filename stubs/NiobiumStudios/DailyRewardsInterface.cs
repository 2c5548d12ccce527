// Stand-in for NiobiumStudios' Daily Rewards UI: the screen whose canvas the game shows.
using UnityEngine;

namespace NiobiumStudios
{
	public class DailyRewardsInterface : MonoBehaviour
	{
		public Canvas canvas;
	}
}
