/*
 * At start, logs the id and name of every entry in the assigned LevelsData asset. levelsData must
 * be assigned.
 */
using UnityEngine;

public class LevelsDataTest : MonoBehaviour
{
	public LevelsData levelsData;

	void Start ()
	{
		foreach (var _level in levelsData.LevelsDataList) {
			Debug.Log ("Level Id : " + _level.levelId);
			Debug.Log ("Level Name : " + _level.levelName);
		}
	}
}
