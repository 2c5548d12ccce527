/*
 * Holds one garage car as plain serializable fields: its names and slot, stats, type and category,
 * colour palette and choice, and its unlock state and prices.
 */
using System;
using UnityEngine;

// One car of the garage catalogue (car_data_da_india), as CarDynamicData fills it.
[Serializable]
public struct _DynamicCarProperties
{
	public string _CarName;
	public string _CarAssetName;
	public int _CarNumbInGarage;
	public int _Health;
	public int _Speed;
	public string _CarType;
	public string _CarCategory;
	public string _ColorOption;
	public Color _PalleteColor_1;
	public Color _PalleteColor_2;
	public Color _PalleteColor_3;
	public Color _PalleteColor_4;
	public int _SelectedColor;
	/// <summary>
	/// The unlock state and the four unlock routes are separate bools, and nothing here keeps them
	/// consistent, so several can be true together.
	/// </summary>
	public bool _IsCarUnlocked;
	public bool _UnlockByCoin;
	public bool _UnlockByIAP;
	public bool _UnlockByVideo;
	public bool _UnlockByLevel;
	public string _UnlockByLevelText;
	public string _IAP_id;
	public string _IAPValue;
	public int _CoinValue;
	public int _VideoCountValue;
	public bool _IsAssetBundle;
}
