/*
 * ScriptableObject asset holding a list of LevelDataStruct entries. It can be created from the
 * Create menu as "Levels Data".
 */
using UnityEngine;
using System.Collections.Generic;
 
[CreateAssetMenu (fileName = "New LevelsData", menuName = "Levels Data", order = 51)]
public class LevelsData : ScriptableObject
{
	public List <LevelDataStruct> LevelsDataList;
}
