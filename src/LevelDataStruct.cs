using System;
using UnityEngine;

// One entry of a LevelsData asset.
[Serializable]
public struct LevelDataStruct
{
	public int levelId;
	public string levelName;
	public Sprite levelImage;
}
