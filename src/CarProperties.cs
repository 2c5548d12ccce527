/*
 * Builds the game's car catalogue and its unlock state when the scene starts. Awake registers the
 * first instance as the shared _instance and, when RALVENIXGameConstants.UnlockEveryCar is set,
 * marks every car as unlocked. Start then fills each car's coin price from constants matched by
 * name. It applies unlock flags saved in preferences, passes each completed Google Play purchase
 * to RALVENIXGameConstants.UnlockCar, and unlocks everything if the combo purchase is owned. Other
 * scripts read the resulting Cars array through _instance, so they should do so only after Start
 * has run.
 */
using UnityEngine;
using System.Collections.Generic;

public class CarProperties : MonoBehaviour
{
	/// <summary>
	/// Catalogue entries set in the Inspector; _CarName is the key used for prices, saved flags and
	/// unlocks.
	/// </summary>
	public _CarProperties[] Cars;
	public static CarProperties _instance;
	static Dictionary<string, int> pk;
	void Awake ()
	{
		// Only the first instance becomes the shared one; later instances keep their own Cars but
		// are not reachable through _instance.
		if(_instance == null){
			_instance = this;
		}
		if(RALVENIXGameConstants.UnlockEveryCar){
			// An unlocked car needs no coin or purchase route, so both unlock-route flags are
			// cleared together with the lock.
			for(int i= 0; i<Cars.Length; i++){
				Cars[i]._IsCarUnlocked = true;
				Cars[i]._UnlockByCoin = false;
				Cars[i]._UnlockByIAP  = false;
			}	
		}
	}
	void Start()
	{
		for(int i = 0; i < Cars.Length; i++)
		{
			// The price constant is picked by the car name plus "_coins"; for example
			// "Lamborghini" becomes "Lamborghini_coins". A name with no matching case keeps the
			// CoinValue set in the Inspector.
			var k = Cars[i]._CarName + "_coins";
			switch (k)
			{
			case "Bmw_M6_GT3_coins":
				Cars[i].CoinValue = RALVENIXGameConstants.Bmw_M6_GT3_coins;
				break;
			case "Ferrari_Enzo_coins":
				Cars[i].CoinValue = RALVENIXGameConstants.Ferrari_Enzo_coins;
				break;
			case "FordEcosport_coins":
				Cars[i].CoinValue = RALVENIXGameConstants.FordEcosport_coins;
				break;
			case "HindustanAmbassador_coins":
				Cars[i].CoinValue = RALVENIXGameConstants.HindustanAmbassador_coins;
				break;
			case "Honda_acord_phev_coins":
				Cars[i].CoinValue = RALVENIXGameConstants.Honda_acord_phev_coins;
				break;
			case "Hummer_H3_coins":
				Cars[i].CoinValue = RALVENIXGameConstants.Hummer_H3_coins;
				break;
			case "Hyundai_Santro_Xing_coins":
				Cars[i].CoinValue = RALVENIXGameConstants.Hyundai_Santro_Xing_coins;
				break;
			case "JeepWranglerRubicon_coins":
				Cars[i].CoinValue = RALVENIXGameConstants.JeepWranglerRubicon_coins;
				break;
			case "Lamborghini_coins":
				Cars[i].CoinValue = RALVENIXGameConstants.Lamborghini_coins;
				break;
			case "Mahindra_Scorpio_2009_coins":
				Cars[i].CoinValue = RALVENIXGameConstants.Mahindra_Scorpio_2009_coins;
				break;
			case "Suzuki_Lingyang_2010_coins":
				Cars[i].CoinValue = RALVENIXGameConstants.Suzuki_Lingyang_2010_coins;
				break;
			case "Suzuki_Maruti_800_1986_coins":
				Cars[i].CoinValue = RALVENIXGameConstants.Suzuki_Maruti_800_1986_coins;
				break;
			case "Suzuki_Maruti_Ertiga_2012_coins":
				Cars[i].CoinValue = RALVENIXGameConstants.Suzuki_Maruti_Ertiga_2012_coins;
				break;
			case "SuzukiMaruti_coins":
				Cars[i].CoinValue = RALVENIXGameConstants.SuzukiMaruti_coins;
				break;
			case "SuzukiMarutiSX4_coins":
				Cars[i].CoinValue = RALVENIXGameConstants.SuzukiMarutiSX4_coins;
				break;
			// This name and the next one map to differently named constants rather than the
			// "_coins" pattern.
			case "TataSafari_coins":
				Cars[i].CoinValue = RALVENIXGameConstants.TatsSafariReqCoins;
				break;
			case "Toyota_Fortuner_2012_coins":
				Cars[i].CoinValue = RALVENIXGameConstants.ToyotaFortunerReqCoins;
					break;
			}
		}
		// Restores unlocks saved under "CarIsUnlock_" plus the car name, and reads the cars
		// through the shared instance. A missing key reads as false, so the car keeps its current
		// state.
		for(int i= 0; i<_instance.Cars.Length; i++){
			if(Prime31.P31Prefs.getBool("CarIsUnlock_"+_instance.Cars[i]._CarName))
			{
				_instance.Cars[i]._IsCarUnlocked = true;
				_instance.Cars[i]._UnlockByCoin = false;
				_instance.Cars[i]._UnlockByIAP  = false;
			}
		}
		// Only items whose state is Purchased unlock a car; other states in the list are only
		// logged. Each product ID maps to one car name in the comment beside it. This loop calls
		// UnlockCar by name and does not set the flags in Cars itself.
		for(int i = 0 ; i < Prime31.IAP.androidPurchasedItems.Count;i++)
		{
			print("The purchased item are as follows.... " + Prime31.IAP.androidPurchasedItems[i].productId);
			if(Prime31.IAP.androidPurchasedItems[i].purchaseState == Prime31.GooglePurchase.GooglePurchaseState.Purchased)
			{
				
				if(Prime31.IAP.androidPurchasedItems[i].productId == "com.ralnovan.dai.hm_hbk_006"){//SuzukiMaruti
					RALVENIXGameConstants.UnlockCar("SuzukiMaruti");
				}
				if(Prime31.IAP.androidPurchasedItems[i].productId == "com.ralnovan.dai.hm_hbk_007"){//Hyundai_Santro_Xing
					RALVENIXGameConstants.UnlockCar("Hyundai_Santro_Xing");
				}
				if(Prime31.IAP.androidPurchasedItems[i].productId == "com.ralnovan.dai.hm_sed_003"){//Suzuki_Lingyang_2010
					RALVENIXGameConstants.UnlockCar("Suzuki_Lingyang_2010");
				}
				if(Prime31.IAP.androidPurchasedItems[i].productId == "com.ralnovan.dai.hm_suv_014"){//Suzuki_Maruti_Ertiga_2012
					RALVENIXGameConstants.UnlockCar("Suzuki_Maruti_Ertiga_2012");
				}
				if(Prime31.IAP.androidPurchasedItems[i].productId == "com.ralnovan.dai.hm_suv_015"){//FordEcosport
					RALVENIXGameConstants.UnlockCar("FordEcosport");
				}
				if(Prime31.IAP.androidPurchasedItems[i].productId == "com.ralnovan.dai.hm_sed_004"){//SuzukiMarutiSX4
					RALVENIXGameConstants.UnlockCar("SuzukiMarutiSX4");
				}
				if(Prime31.IAP.androidPurchasedItems[i].productId == "com.ralnovan.dai.hm_sed_005"){//Honda_acord_phev
					RALVENIXGameConstants.UnlockCar("Honda_acord_phev");
				}
				if(Prime31.IAP.androidPurchasedItems[i].productId == "com.ralnovan.dai.hm_suv_016"){//JeepWranglerRubicon
					RALVENIXGameConstants.UnlockCar("JeepWranglerRubicon");
				}
				if(Prime31.IAP.androidPurchasedItems[i].productId == "com.ralnovan.dai.hm_spt_025"){//Bmw_M6_GT3
					RALVENIXGameConstants.UnlockCar("Bmw_M6_GT3");
				}
				if(Prime31.IAP.androidPurchasedItems[i].productId == "com.ralnovan.dai.hindustanambassador"){//HindustanAmbassador
					RALVENIXGameConstants.UnlockCar("HindustanAmbassador");
				}
				if(Prime31.IAP.androidPurchasedItems[i].productId == "com.ralnovan.dai.mahindrascorpio"){//Mahindra_Scorpio_2009
					RALVENIXGameConstants.UnlockCar("Mahindra_Scorpio_2009");
				}
				if(Prime31.IAP.androidPurchasedItems[i].productId == "com.ralnovan.dai.hummerh3"){//Hummer_H3
					RALVENIXGameConstants.UnlockCar("Hummer_H3");
				}
				if(Prime31.IAP.androidPurchasedItems[i].productId == "com.ralnovan.dai.ferrarienzo"){//Ferrari_Enzo
					RALVENIXGameConstants.UnlockCar("Ferrari_Enzo");
				}
				if(Prime31.IAP.androidPurchasedItems[i].productId == "com.ralnovan.dai.lamborghini"){//Lamborghini
					RALVENIXGameConstants.UnlockCar("Lamborghini");
				}
				if(Prime31.IAP.androidPurchasedItems[i].productId == "com.ralnovan.dai.car.sfsuv"){//TataSafari
					RALVENIXGameConstants.UnlockCar("TataSafari");
				}
				if(Prime31.IAP.androidPurchasedItems[i].productId == "com.ralnovan.dai.car.fsuv"){//Toyota_Fortuner_2012
					RALVENIXGameConstants.UnlockCar("Toyota_Fortuner_2012");
				}
			}			
		}

		// The combo purchase overrides everything above: every car goes through UnlockCar and also
		// has its flags set locally, so this scene shows them unlocked straight away.
		if (RALVENIXGameConstants.ComboPurchased) {
			for(int i=0;i<Cars.Length;i++){
				RALVENIXGameConstants.UnlockCar (Cars[i]._CarName);
				Cars[i]._IsCarUnlocked = true;
				Cars[i]._UnlockByCoin = false;
				Cars[i]._UnlockByIAP  = false;
			}
		}
	}
}
