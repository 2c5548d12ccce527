/*
 * Keeps one persistent component that starts Google in-app billing and, once billing is reported
 * supported, requests store data for a fixed list of product IDs. The request callback copies each
 * returned price, prefixed with the static currencycode, into a matching static field on
 * RALVENIXGameConstants. It then walks the Android purchased items to restore the combo and no-ads
 * purchases and remove the ad banner. productsRetrieved is raised only after a non-null product
 * list has been fully processed. The billing-supported and billing-not-supported handlers are
 * attached in OnEnable and detached in OnDisable.
 */
using UnityEngine;
using Prime31;
using System.Collections.Generic;
using System;

public class G2WIAPHelper : MonoBehaviour
{
	#region IAP Initiation Functions
	// the singleton reference
	public static G2WIAPHelper instance;

	// Do it
	void Awake()
	{
		// has this component already been loaded
		if (instance != null)
		{
			// kill this gameobject and all its children
			Destroy(gameObject);
			// Returning here keeps instance pointing at the first copy; the duplicate is destroyed
			// and never marked DontDestroyOnLoad.
			return;
		}

		// store reference
		instance = this;
		// do not destroy this object on load
		DontDestroyOnLoad(gameObject);
	}

	// Add Event Listeners
	void OnEnable()
	{
		// QueryProducts is reached only through this handler, so no price lookup happens unless
		// billing is reported supported.
		GoogleIABManager.billingSupportedEvent += billingSupported;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupported;
	}


	// Remove all event handlers on disable
	void OnDisable()
	{
		// Detaching here stops a disabled or destroyed helper from being called by the static
		// billing events.
		GoogleIABManager.billingSupportedEvent -= billingSupported;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupported;
	}


	// Set IAP Key
	void Start()
	{
		GoogleIAB.init("YOUR_GOOGLE_PLAY_PUBLIC_KEY");
	}

	// IAP billing supported
	void billingSupported()
	{
		Debug.Log("billingSupportedEvent");
		// Chaining the query here makes product requests wait until init has confirmed billing.
		QueryProducts();

	}


	#endregion

	#region Queryproducts



	// Query Products and getting price
	public void QueryProducts()
	{
		// Every ID in this array that should set a price needs a matching case in the switch
		// below; IDs without a case are only logged.
		string[] idlist = {

			"com.ralnovan.dai.noads",

			"com.ralnovan.dai.pack1",

			"com.ralnovan.dai.pack2",

			"com.ralnovan.dai.pack3",

			"com.ralnovan.dai.combo",

			"com.ralnovan.dai.hm_hbk_006",

			"com.ralnovan.dai.hm_hbk_007",

			"com.ralnovan.dai.hm_sed_003",

			"com.ralnovan.dai.hm_suv_014",

			"com.ralnovan.dai.hm_suv_015",

			"com.ralnovan.dai.hm_sed_004",

			"com.ralnovan.dai.hm_sed_005",

			"com.ralnovan.dai.hm_suv_016",

			"com.ralnovan.dai.hm_spt_025",

			"com.ralnovan.dai.hindustanambassador",

			"com.ralnovan.dai.mahindrascorpio",

			"com.ralnovan.dai.hummerh3",

			"com.ralnovan.dai.ferrarienzo",

			"com.ralnovan.dai.lamborghini",

			"com.ralnovan.dai.car.sfsuv",

			"com.ralnovan.dai.car.fsuv"};



		// The same ID array fills both product ID parameters, and the callback runs later, once
		// the store has answered.
		IAP.requestProductData(idlist, idlist, productList => {



			Utils.logObject(productList);
			// A null list means no price is written and productsRetrieved stays false.
			if (productList != null)
			{
				Debug.Log("IAP Products List Count: " + productList.Count);
				for (int i = 0; i < productList.Count; i++)
				{

					// Each price is stored as currencycode followed by the store's price string;
					// with currencycode "Rs " and price "49", the no-ads field becomes "Rs 49".
					switch (productList[i].productId)
					{

					case "com.ralnovan.dai.noads":

						RALVENIXGameConstants.No_Ads_IAP = currencycode + productList[i].price;
						break;

					case "com.ralnovan.dai.pack1":

						RALVENIXGameConstants.Coin_Pack_1_IAP = currencycode + productList[i].price;
						break;

					case "com.ralnovan.dai.pack2":

						RALVENIXGameConstants.Coin_Pack_2_IAP = currencycode + productList[i].price;
						break;

					case "com.ralnovan.dai.pack3":

						RALVENIXGameConstants.Coin_Pack_3_IAP = currencycode + productList[i].price;
						break;

					case "com.ralnovan.dai.combo":

						RALVENIXGameConstants.Combo_Pack_IAP = currencycode + productList[i].price;
						break;

					case "com.ralnovan.dai.hm_hbk_006":

						RALVENIXGameConstants.SuzukiMaruti_IAP = currencycode + productList[i].price;
						break;

					case "com.ralnovan.dai.hm_hbk_007":

						RALVENIXGameConstants.Hyundai_Santro_Xing_IAP = currencycode + productList[i].price;
						break;

					case "com.ralnovan.dai.hm_sed_003":

						RALVENIXGameConstants.Suzuki_Lingyang_2010_IAP = currencycode + productList[i].price;
						break;

					case "com.ralnovan.dai.hm_suv_014":

						RALVENIXGameConstants.Suzuki_Maruti_Ertiga_2012_IAP = currencycode + productList[i].price;
						break;

					case "com.ralnovan.dai.hm_suv_015":

						RALVENIXGameConstants.FordEcosport_IAP = currencycode + productList[i].price;
						break;

					case "com.ralnovan.dai.hm_sed_004":

						RALVENIXGameConstants.SuzukiMarutiSX4_IAP = currencycode + productList[i].price;
						break;

					case "com.ralnovan.dai.hm_sed_005":

						RALVENIXGameConstants.Honda_acord_phev_IAP = currencycode + productList[i].price;
						break;

					case "com.ralnovan.dai.hm_suv_016":

						RALVENIXGameConstants.JeepWranglerRubicon_IAP = currencycode + productList[i].price;
						break;

					case "com.ralnovan.dai.hm_spt_025":

						RALVENIXGameConstants.Bmw_M6_GT3_IAP = currencycode + productList[i].price;
						break;

					case "com.ralnovan.dai.hindustanambassador":

						RALVENIXGameConstants.HindustanAmbassador_IAP = currencycode + productList[i].price;
						break;

					case "com.ralnovan.dai.mahindrascorpio":

						RALVENIXGameConstants.Mahindra_Scorpio_2009_IAP = currencycode + productList[i].price;
						break;

					case "com.ralnovan.dai.hummerh3":

						RALVENIXGameConstants.Hummer_H3_IAP = currencycode + productList[i].price;
						break;

					case "com.ralnovan.dai.ferrarienzo":

						RALVENIXGameConstants.Ferrari_Enzo_IAP = currencycode + productList[i].price;
						break;

					case "com.ralnovan.dai.lamborghini":

						RALVENIXGameConstants.Lamborghini_IAP = currencycode + productList[i].price;
						break;

					case "com.ralnovan.dai.car.sfsuv":

						RALVENIXGameConstants.TataSafari_IAP = currencycode + productList[i].price;
						break;

					case "com.ralnovan.dai.car.fsuv":

						RALVENIXGameConstants.ToyotaFortuner_IAP = currencycode + productList[i].price;
						break;

					}

					Debug.Log("Product name :  " + productList[i].title + "Product ID : " + productList[i].productId + "Product price : " + productList[i].price + i);

				}

				// Only the combo and no-ads products are restored from past purchases here; other
				// purchased IDs are printed and otherwise ignored.
				for (int i = 0; i < IAP.androidPurchasedItems.Count; i++)
				{
					print("The purchased item are as follows.... " + IAP.androidPurchasedItems[i].productId);
					// Entries in any state other than Purchased are skipped.
					if (IAP.androidPurchasedItems[i].purchaseState == GooglePurchase.GooglePurchaseState.Purchased)
					{
						if (IAP.androidPurchasedItems[i].productId == "com.ralnovan.dai.combo")
						{

							// The combo also grants no-ads, so both flags are set and the banner
							// is removed.
							RALVENIXGameConstants.ComboPurchased = true;
							RALVENIXGameConstants.NoAdsPurchased = true;
							RALVENIXAdHelper.DestroyBanner();
						}
						if (IAP.androidPurchasedItems[i].productId == "com.ralnovan.dai.noads")
						{
							RALVENIXGameConstants.NoAdsPurchased = true;
							RALVENIXAdHelper.DestroyBanner();
						}

					}

				}


				// Set after both loops, so code polling this flag sees prices and restored
				// purchases together.
				productsRetrieved = true;


			}

			else
			{
				Debug.Log("Product List Null!");
			}



		});


	}

	#endregion



	// IAP billing not supported
	void billingNotSupported(string error)
	{
		// Failure is only logged; no prices are fetched and productsRetrieved stays false.
		Debug.Log("billingNotSupportedEvent: " + error);
	}

	/// <summary>
	/// Static so other scripts can poll it without a reference to the instance.
	/// </summary>
	public static bool productsRetrieved;

	void Update()
	{

	}



	/// <summary>
	/// Prefix joined to every stored price; it must be set before the store callback runs to appear
	/// in the price fields.
	/// </summary>
	public static string currencycode = string.Empty;



}
