using System;

// One car as set in CarProperties' inspector list.
[Serializable]
public struct _CarProperties
{
	public string _CarName;
	public bool _IsCarUnlocked;
	public bool _UnlockByCoin;
	public bool _UnlockByIAP;
	public int CoinValue;
}
