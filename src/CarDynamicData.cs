/*
 * Loads the garage's car definitions from JSON and turns them into a sorted array of car records
 * plus sorted SUV and concept lists. The JSON comes from a bundled resource and, when online, from
 * a URL read from a root response. A JSON file whose Version is higher than the stored one is
 * first saved to PlayerPrefs as one array per field. Every load then rebuilds the cars from those
 * PlayerPrefs arrays. In online mode the rebuild ends with a store query, which fills in localized
 * prices and unlocks cars for items already purchased. Start drives the chain LoadGarageData,
 * PopulateValues, LoadTargetsDynamicCars, GenerateDynamicCarList and QueryProducts, in that order.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;
using System.Linq;
using System.Globalization;
using SimpleJSON;
using Prime31;

public class CarDynamicData : MonoBehaviour {

	/// <summary>
	/// Singleton instance set in Awake; other scripts can reach the loaded car data through it.
	/// </summary>
	public static CarDynamicData carDynamicData;

	/// <summary>
	/// Backing array for DynamicCars, replaced by each GenerateDynamicCarList call and ordered by
	/// _CarNumbInGarage after it.
	/// </summary>
	private _DynamicCarProperties[] _dynamicCars;

	/// <summary>
	/// Parsed form of json_carDynamic_Data_string; PopulateValues and LoadTargetsDynamicCars read
	/// it and it is overwritten on each load.
	/// </summary>
	public JSONNode carDynamic_Data;

	/// <summary>
	/// Parsed root response of the online fetch, used only to find the car data URL.
	/// </summary>
	public JSONNode root_values;
	private string rootjsonstring;

	private string json_carDynamic_Data_string;

	/// <summary>
	/// Every car from DynamicCars, ordered by _CarNumbInGarage; it is rebuilt again after store
	/// prices and purchases are applied.
	/// </summary>
	public List<_DynamicCarProperties> SortedDynamicCars = new List<_DynamicCarProperties>();

	/// <summary>
	/// Only cars whose _CarCategory is exactly "SUV"; the store callback does not rebuild this
	/// list.
	/// </summary>
	public List<_DynamicCarProperties> SortedDynamicCarsSUV = new List<_DynamicCarProperties>();

	/// <summary>
	/// Only cars whose _CarCategory is exactly "CONCEPT"; the store callback does not rebuild this
	/// list.
	/// </summary>
	public List<_DynamicCarProperties> SortedDynamicCarsConcept = new List<_DynamicCarProperties>();

	/// <summary>
	/// Chooses between loading only the bundled data and loading bundled then remote data followed
	/// by a store query.
	/// </summary>
	public bool isOnline = false;

	/// <summary>
	/// Set by the focus and pause callbacks below; nothing in this class reads it.
	/// </summary>
	private bool isPaused = false;

	public _DynamicCarProperties[] DynamicCars
	{
		get { return _dynamicCars; }
		set { _dynamicCars = value; }
	}

	/// <summary>
	/// Subscriptions are paired with OnDisable so a disabled or destroyed instance stops receiving
	/// billing events.
	/// </summary>
	void OnEnable()
	{
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
	}


	void OnDisable()
	{
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
	}


	void billingSupportedEvent()
	{
		Debug.Log( "billingSupportedEvent" );
	}


	void billingNotSupportedEvent( string error )
	{
		Debug.Log( "billingNotSupportedEvent: " + error );
	}

	/// <summary>
	/// The first instance survives scene loads; any later copy destroys its own GameObject so only
	/// one loader exists.
	/// </summary>
	void Awake()
	{
		if (carDynamicData == null) {
			DontDestroyOnLoad (this.gameObject);
			carDynamicData = this;
		} else if (carDynamicData != this) {
			Destroy (this.gameObject);
		}
	}
		
	// Use this for initialization
	void Start () {
		LoadGarageData ();
	}

	/// <summary>
	/// Always applies bundled data first, so cars exist even if the network fetch fails or never
	/// finishes.
	/// </summary>
	public void LoadGarageData()
	{
		Debug.Log ("LoadGarageData Start");

		if(isOnline)
		{
			LoadValuesOffline ();

			// The loaded flag is set only after a completed online pass, so a failed root request
			// leaves it false and a later call retries.
			if(RALVENIXGameConstants.isCarsDynamicDataLoaded == false && Application.internetReachability != NetworkReachability.NotReachable)
			{
				Debug.Log ("mylog ---> Fetch car data online");
				// Started by name, so it can also be stopped by name with StopCoroutine.
				StartCoroutine ("LoadValuesOnline");
			}
		}else{
			Debug.Log ("mylog ---> Fetch car data offline");
			LoadValuesOffline ();
		}
	
	}

	// Update is called once per frame
	void Update () {

	}


	/// <summary>
	/// Fetches the root JSON, reads result.extras.car_dynamic_data_url from it, then downloads that
	/// URL. If the root request fails it stops, keeping the offline data already applied. If only
	/// the car data download fails, it reprocesses the bundled resource.
	/// </summary>
	IEnumerator LoadValuesOnline()
	{
		Debug.Log ("mylog ---> LoadValuesOnline () & isOnline : " + isOnline );

		string rooturl = RALVENIXGameConstants.dynamicDataLink;
		WWW rootwww = new WWW (rooturl);

		//wait for the web to download
		yield return rootwww;

		if (rootwww.error != null) {
			Debug.Log ("ERROR: " + rootwww.error);
			yield break;
		} else {
			rootjsonstring = rootwww.text;
		}
		root_values = SimpleJSON.JSON.Parse (rootjsonstring);
		// The URL is stored in the shared constants, so other code sees the latest value after
		// this line.
		RALVENIXGameConstants.CarsDynamicDataURL = root_values ["result"] ["extras"] ["car_dynamic_data_url"];
		Debug.Log ("car_dynamic_data_url " + RALVENIXGameConstants.CarsDynamicDataURL);

		WWW www_CD = new WWW (RALVENIXGameConstants.CarsDynamicDataURL);

		//wait for the web to download
		yield return www_CD;
		if (www_CD.error != null) {
			Debug.Log ("ERROR: " + www_CD.error);
			// Fallback trace: the bundled file's Version was already recorded by the offline pass.
			// PopulateValues therefore finds it not higher and only rebuilds from PlayerPrefs, but
			// with online true, so prices are still queried.
			TextAsset json_CD  = (TextAsset)Resources.Load("car_data_da_india",typeof(TextAsset));
			json_carDynamic_Data_string = json_CD.text;
		} else {
			json_carDynamic_Data_string = www_CD.text;
		}                   

		PopulateValues (true);
		// Runs whether the download succeeded or fell back, marking this session's online load as
		// finished.
		RALVENIXGameConstants.isCarsDynamicDataLoaded = true;
	}

	/// <summary>
	/// Synchronous path: loads the bundled car_data_da_india text asset and processes it with
	/// online false, so no store query follows.
	/// </summary>
	void LoadValuesOffline()
	{
		Debug.Log ("mylog LoadValuesOffline () & isOnline : " + isOnline );
	
		TextAsset json_CD  = (TextAsset)Resources.Load("car_data_da_india",typeof(TextAsset));
		json_carDynamic_Data_string = json_CD.text;

		PopulateValues (false);
	}

	/// <summary>
	/// Only a Version strictly higher than the stored one rewrites PlayerPrefs. For example, stored
	/// 1.0 with JSON 1.1 saves the new data; JSON 1.0 just rebuilds from what is saved. Because the
	/// bundled file is processed before the remote one, remote data is saved only if its Version
	/// beats both the earlier stored value and the bundled one. Both branches end in
	/// GenerateDynamicCarList.
	/// </summary>
	void PopulateValues(bool isOnline)
	{
		Debug.Log ("mylog ---> Populate car data. (Online : " + isOnline + ")");
		carDynamic_Data = SimpleJSON.JSON.Parse(json_carDynamic_Data_string);

		if(carDynamic_Data["Version"].AsFloat > RALVENIXGameConstants.dynamicVersionDynamicCars)
		{
			Debug.Log("mylog ---> PopulateValues - LoadTargetsDynamicCars");
			// Recorded before saving, so a second pass in the same session with an equal Version
			// takes the rebuild-only branch.
			RALVENIXGameConstants.dynamicVersionDynamicCars = carDynamic_Data["Version"].AsFloat;
			LoadTargetsDynamicCars(isOnline);
		}else{

			Debug.Log ("mylog ---> PopulateValues - GenerateDynamicCarList");
			GenerateDynamicCarList(isOnline);
		}

	}

	/// <summary>
	/// Flattens the JSON cars into one list per field and saves each list under a PlayerPrefsX key
	/// named after the field. Index k of every list belongs to the same car, which
	/// GenerateDynamicCarList relies on.
	/// </summary>
	void LoadTargetsDynamicCars(bool isOnline)
	{

		List<string> arr_CarName = new List<string>();
		List<string> arr_CarAssetName = new List<string>();
		List<int> arr_CarNumbInGarage = new List<int>();
		List<int> arr_Health = new List<int>();
		List<int> arr_Speed = new List<int>();
		List<string> arr_CarType = new List<string>();
		List<string> arr_ColorOption = new List<string>();
		List<string> arr_PalleteColor_1 = new List<string>();
		List<string> arr_PalleteColor_2 = new List<string>();
		List<string> arr_PalleteColor_3 = new List<string>();
		List<string> arr_PalleteColor_4 = new List<string>();
		List<int> arr_SelectedColor = new List<int>();
		List<bool> arr_IsCarUnlocked = new List<bool>();
		List<bool> arr_UnlockByCoin = new List<bool>();
		List<bool> arr_UnlockByIAP = new List<bool>();
		List<bool> arr_UnlockByVideo = new List<bool>();
		List<string> arr_IAP_id = new List<string>();
		List<string> arr_IAPValue = new List<string>();
		List<int> arr_CoinValue = new List<int>();
		List<int> arr_VideoCountValue = new List<int>();
		List<bool> arr_IsAssetBundle = new List<bool>();
		List<string> arr_VideoValue = new List<string>();

		// Cars are objects keyed "1", "2" and so on. With Count entries, keys "1" through Count-2
		// are read; for example, Count 5 reads "1", "2" and "3".
		for (int i = 1; i<carDynamic_Data.Count-1; i++)
		{
			arr_CarName.Add(carDynamic_Data[i.ToString()]["CarName"]);
			arr_CarAssetName.Add(carDynamic_Data[i.ToString()]["CarAssetName"]);
			arr_CarNumbInGarage.Add(carDynamic_Data[i.ToString()]["CarNumbInGarage"].AsInt);
			arr_Health.Add(carDynamic_Data[i.ToString()]["Health"].AsInt);
			arr_Speed.Add(carDynamic_Data[i.ToString()]["Speed"].AsInt);
			arr_CarType.Add(carDynamic_Data[i.ToString()]["CarType"]);
			arr_ColorOption.Add(carDynamic_Data[i.ToString()]["ColorOption"]);
			arr_PalleteColor_1.Add(carDynamic_Data[i.ToString()]["PalleteColor_1"]);
			arr_PalleteColor_2.Add(carDynamic_Data[i.ToString()]["PalleteColor_2"]);
			arr_PalleteColor_3.Add(carDynamic_Data[i.ToString()]["PalleteColor_3"]);
			arr_PalleteColor_4.Add(carDynamic_Data[i.ToString()]["PalleteColor_4"]);
			arr_SelectedColor.Add(carDynamic_Data[i.ToString()]["SelectedColor"].AsInt);
			arr_IsCarUnlocked.Add(carDynamic_Data[i.ToString()]["IsCarUnlocked"].AsBool);
			arr_UnlockByCoin.Add(carDynamic_Data[i.ToString()]["UnlockByCoin"].AsBool);
			arr_UnlockByIAP.Add(carDynamic_Data[i.ToString()]["UnlockByIAP"].AsBool);
			arr_UnlockByVideo.Add(carDynamic_Data[i.ToString()]["UnlockByVideo"].AsBool);
			arr_IAP_id.Add(carDynamic_Data[i.ToString()]["IAP_id"]);
			arr_IAPValue.Add(carDynamic_Data[i.ToString()]["IAPValue"]);
			arr_CoinValue.Add(carDynamic_Data[i.ToString()]["CoinValue"].AsInt);
			arr_VideoCountValue.Add(carDynamic_Data[i.ToString()]["VideoCountValue"].AsInt);
			arr_IsAssetBundle.Add(carDynamic_Data[i.ToString()]["IsAssetBundle"].AsBool);

		}

		// The keys written here must match the ones GenerateDynamicCarList reads back exactly.
		PlayerPrefsX.SetStringArray("CarName",arr_CarName.ToArray()); 
		PlayerPrefsX.SetStringArray("CarAssetName",arr_CarAssetName.ToArray()); 
		PlayerPrefsX.SetIntArray("CarNumbInGarage",arr_CarNumbInGarage.ToArray()); 
		PlayerPrefsX.SetIntArray("Health",arr_Health.ToArray()); 
		PlayerPrefsX.SetIntArray("Speed",arr_Speed.ToArray()); 
		PlayerPrefsX.SetStringArray("CarType",arr_CarType.ToArray()); 
		PlayerPrefsX.SetStringArray("ColorOption",arr_ColorOption.ToArray()); 
		PlayerPrefsX.SetStringArray("PalleteColor_1",arr_PalleteColor_1.ToArray()); 
		PlayerPrefsX.SetStringArray("PalleteColor_2",arr_PalleteColor_2.ToArray()); 
		PlayerPrefsX.SetStringArray("PalleteColor_3",arr_PalleteColor_3.ToArray()); 
		PlayerPrefsX.SetStringArray("PalleteColor_4",arr_PalleteColor_4.ToArray()); 
		PlayerPrefsX.SetIntArray("SelectedColor",arr_SelectedColor.ToArray()); 
		PlayerPrefsX.SetBoolArray("IsCarUnlocked",arr_IsCarUnlocked.ToArray()); 
		PlayerPrefsX.SetBoolArray("UnlockByCoin",arr_UnlockByCoin.ToArray()); 
		PlayerPrefsX.SetBoolArray("UnlockByIAP",arr_UnlockByIAP.ToArray()); 
		PlayerPrefsX.SetBoolArray("UnlockByVideo",arr_UnlockByVideo.ToArray()); 
		PlayerPrefsX.SetStringArray("IAP_id",arr_IAP_id.ToArray()); 
		PlayerPrefsX.SetStringArray("IAPValue",arr_IAPValue.ToArray()); 
		PlayerPrefsX.SetIntArray("CoinValue",arr_CoinValue.ToArray()); 
		PlayerPrefsX.SetIntArray("VideoCountValue",arr_VideoCountValue.ToArray()); 
		PlayerPrefsX.SetBoolArray("IsAssetBundle",arr_IsAssetBundle.ToArray()); 

		arr_CarName.Clear ();
		arr_CarAssetName.Clear ();
		arr_CarNumbInGarage.Clear ();
		arr_Health.Clear ();
		arr_Speed.Clear ();
		arr_CarType.Clear ();
		arr_ColorOption.Clear ();
		arr_PalleteColor_1.Clear ();
		arr_PalleteColor_2.Clear ();
		arr_PalleteColor_3.Clear ();
		arr_PalleteColor_4.Clear ();
		arr_SelectedColor.Clear ();
		arr_IsCarUnlocked.Clear ();
		arr_UnlockByCoin.Clear ();
		arr_UnlockByIAP.Clear ();
		arr_UnlockByVideo.Clear ();
		arr_IAP_id.Clear ();
		arr_IAPValue.Clear ();
		arr_CoinValue.Clear ();
		arr_VideoCountValue.Clear ();
		arr_IsAssetBundle.Clear ();
		arr_VideoValue.Clear ();

		// Rebuild from the saved arrays, so newly loaded and previously saved data go through the
		// same path.
		GenerateDynamicCarList (isOnline);

	}

	/// <summary>
	/// Rebuilds DynamicCars from the parallel PlayerPrefs arrays. It applies a combo unlock if
	/// owned, then derives the three sorted lists. The store is queried only when the online
	/// argument is true. Each array must be at least as long as CarName, or indexing throws.
	/// </summary>
	public void GenerateDynamicCarList(bool isOnline)
	{
		string[] CarName = PlayerPrefsX.GetStringArray("CarName"); 
		string[] CarAssetName = PlayerPrefsX.GetStringArray("CarAssetName"); 
		int[] CarNumbInGarage  = PlayerPrefsX.GetIntArray("CarNumbInGarage"); 
		int[] Health  = PlayerPrefsX.GetIntArray("Health"); 
		int[] Speed  = PlayerPrefsX.GetIntArray("Speed"); 
		string[] CarType = PlayerPrefsX.GetStringArray("CarType");
		string[] ColorOption =  PlayerPrefsX.GetStringArray("ColorOption"); 
		string[] PalleteColor_1  = PlayerPrefsX.GetStringArray("PalleteColor_1"); 
		string[] PalleteColor_2  = PlayerPrefsX.GetStringArray("PalleteColor_2"); 
		string[] PalleteColor_3  = PlayerPrefsX.GetStringArray("PalleteColor_3"); 
		string[] PalleteColor_4  = PlayerPrefsX.GetStringArray("PalleteColor_4"); 
		int[] SelectedColor  = PlayerPrefsX.GetIntArray("SelectedColor"); 
		bool[] IsCarUnlocked = PlayerPrefsX.GetBoolArray("IsCarUnlocked"); 
		bool[] UnlockByCoin = PlayerPrefsX.GetBoolArray("UnlockByCoin"); 
		bool[] UnlockByIAP = PlayerPrefsX.GetBoolArray("UnlockByIAP"); 
		bool[] UnlockByVideo = PlayerPrefsX.GetBoolArray("UnlockByVideo"); 
		string[] IAP_id = PlayerPrefsX.GetStringArray("IAP_id"); 
		string[] IAPValue = PlayerPrefsX.GetStringArray("IAPValue"); 
		int[] CoinValue = PlayerPrefsX.GetIntArray("CoinValue"); 
		int[] VideoCountValue = PlayerPrefsX.GetIntArray("VideoCountValue"); 
		bool[] IsAssetBundle = PlayerPrefsX.GetBoolArray("IsAssetBundle"); 

		// Length comes from CarName, so CarName sets the car count for every other field.
		DynamicCars = new _DynamicCarProperties[CarName.Length];
		for (int i = 0; i < PlayerPrefsX.GetStringArray("CarName").Length; i++)
		{
			DynamicCars[i]._CarName = CarName[i];
			DynamicCars[i]._CarAssetName = CarAssetName[i];
			DynamicCars[i]._CarNumbInGarage = CarNumbInGarage[i];
			DynamicCars[i]._Health = Health[i];

			DynamicCars[i]._CarType = CarType[i];
			DynamicCars[i]._ColorOption = ColorOption[i];
			// Palette strings are converted here; the literal "NULL" becomes transparent black.
			DynamicCars[i]._PalleteColor_1 = hexToColor (PalleteColor_1[i]);
			DynamicCars[i]._PalleteColor_2 = hexToColor (PalleteColor_2[i]);
			DynamicCars[i]._PalleteColor_3 = hexToColor (PalleteColor_3[i]);
			DynamicCars[i]._PalleteColor_4 = hexToColor (PalleteColor_4[i]);

			DynamicCars[i]._Speed = Speed[i];
			DynamicCars[i]._SelectedColor = SelectedColor[i];
			DynamicCars[i]._IsCarUnlocked = IsCarUnlocked[i];
			DynamicCars[i]._UnlockByCoin = UnlockByCoin[i];
			DynamicCars[i]._UnlockByIAP = UnlockByIAP[i];
			DynamicCars[i]._UnlockByVideo = UnlockByVideo[i];
			DynamicCars[i]._IAP_id = IAP_id[i];
			DynamicCars[i]._IAPValue = IAPValue[i];
			DynamicCars[i]._CoinValue = CoinValue[i];
			DynamicCars[i]._VideoCountValue = VideoCountValue[i];
			DynamicCars[i]._IsAssetBundle = IsAssetBundle[i];
		}

		// Array.Sort is not stable, so cars with equal garage numbers may come out in any relative
		// order.
		Array.Sort (DynamicCars, (x, y) => x._CarNumbInGarage.CompareTo(y._CarNumbInGarage));

		// An owned combo unlocks every car and clears all unlock methods, so the garage offers no
		// coin, IAP or video price for them.
		if(RALVENIXGameConstants.ComboPurchased)
		{
			for(int i=0;i<DynamicCars.Length;i++) {
				RALVENIXGameConstants.UnlockCar(DynamicCars[i]._CarName);
				DynamicCars[i]._IsCarUnlocked = true;
				DynamicCars[i]._UnlockByCoin = false;
				DynamicCars[i]._UnlockByIAP = false;
				DynamicCars[i]._UnlockByVideo = false;
			}
			RALVENIXAdHelper.DestroyBanner();
		}

		SortedDynamicCars.Clear();

		for(int i=0;i<DynamicCars.Length;i++) {
			SortedDynamicCars.Add(DynamicCars[i]);
		}

		// OrderBy is stable, so this keeps the order of equal garage numbers from the sorted
		// array.
		SortedDynamicCars = SortedDynamicCars.OrderBy(x => x._CarNumbInGarage).ToList();

		SortedDynamicCarsConcept.Clear ();

		// Category matching is an exact, case-sensitive comparison.
		for(int i=0;i<DynamicCars.Length;i++) {
			if(DynamicCars[i]._CarCategory == "CONCEPT")
			{
				SortedDynamicCarsConcept.Add (DynamicCars[i]);
			}
		}

		SortedDynamicCarsConcept = SortedDynamicCarsConcept.OrderBy(x => x._CarNumbInGarage).ToList();

		SortedDynamicCarsSUV.Clear ();

		for(int i=0;i<DynamicCars.Length;i++) {
			if(DynamicCars[i]._CarCategory == "SUV")
			{
				SortedDynamicCarsSUV.Add (DynamicCars[i]);
			}
		}

		SortedDynamicCarsSUV = SortedDynamicCarsSUV.OrderBy(x => x._CarNumbInGarage).ToList();

		// The parameter, not the field, decides this, so the offline pass never queries the store
		// even when the field is true.
		if(isOnline)
		{
			QueryProducts();
		}

	}

	/// <summary>
	/// Accepts RRGGBB or RRGGBBAA, with an optional 0x or # prefix. For example, "#FF8000" gives
	/// r=255, g=128, b=0, a=255. Replace removes these markers anywhere in the string, not only at
	/// the start.
	/// </summary>
	public static Color hexToColor(string hex)
	{ 
		if (hex != "NULL") {
			hex = hex.Replace ("0x", ""); //in case the string is formatted 0xFFFFFF
			hex = hex.Replace ("#", ""); //in case the string is formatted #FFFFFF
			byte a = 255; //assume fully visible unless specified in hex
			// Fewer than six hex digits makes Substring throw, and non-hex characters make
			// byte.Parse throw.
			byte r = byte.Parse (hex.Substring (0, 2), System.Globalization.NumberStyles.HexNumber);
			byte g = byte.Parse (hex.Substring (2, 2), System.Globalization.NumberStyles.HexNumber);
			byte b = byte.Parse (hex.Substring (4, 2), System.Globalization.NumberStyles.HexNumber);
			//Only use alpha if the string has enough characters
			if (hex.Length == 8) {
				a = byte.Parse (hex.Substring (6, 2), System.Globalization.NumberStyles.HexNumber);
			}
			return new Color32 (r, g, b, a);
		} else {
			// The sentinel "NULL" is matched case-sensitively; "null" would go to parsing and
			// throw.
			return new Color32 (0,0,0,0);
		}
		
	}

	/// <summary>
	/// Prefixed to every price string set in QueryProducts; it starts empty.
	/// </summary>
	public static string currencycode = string.Empty;

	void QueryProducts()
	{
		// Fixed products: three coin packs, the combo and no-ads.
		string[] skus_normal = { "com.ralnovan.dai.pack1", "com.ralnovan.dai.pack2", "com.ralnovan.dai.pack3", "com.ralnovan.dai.combo", "com.ralnovan.dai.noads" };
		// Sized from DynamicCars but filled from SortedDynamicCars; both are built from the same
		// array, so their counts agree.
		string[] skus_cars = new string[DynamicCars.Length];

		for(int i=0;i<SortedDynamicCars.Count;i++) {
			skus_cars[i] = SortedDynamicCars[i]._IAP_id;
		}

		// Union drops duplicates, so cars that share an IAP id are requested once.
		string[] skus = skus_normal.Union (skus_cars).ToArray();

		// The callback writes prices into DynamicCars, applies owned purchases, then rebuilds
		// SortedDynamicCars from the updated array.
		IAP.requestProductData( skus, skus, productList =>
		{
			Utils.logObject( productList );
			if( productList != null )
			{
				Debug.Log( "AllDynamicData IAP Products List Count: " + productList.Count );

				for(int i=0;i<productList.Count;i++) {
					Debug.Log ("AllDynamicData Products List " + productList[i].productId);
					Debug.Log ("DynamicData productList_productId " + productList[i].productId);
					Debug.Log ("CarDynamicData productList_price " + productList[i].price);


					for(int j=0;j<DynamicCars.Length;j++) {
						// Only the first car with a matching id, in garage order, gets the price,
						// because of the break.
						if(productList[i].productId == DynamicCars[j]._IAP_id)
						{
							DynamicCars[j]._IAPValue = currencycode + productList[i].price;
							Debug.Log ("CarDynamicData SortedDynamicCars_IAP_id " + DynamicCars[j]._IAP_id);
							Debug.Log ("CarDynamicData SortedDynamicCars_IAPValue " + DynamicCars[j]._IAPValue);
							Debug.Log ("CAR productList_price " + productList[i].price);
							break;
						}
					}

					// Fixed products store their price strings in the shared constants instead of
					// on a car.
					switch (productList [i].productId) {
					case "com.ralnovan.dai.pack1":
						RALVENIXGameConstants.Coin_Pack_1_IAP = currencycode + productList [i].price;
						Debug.Log ("Coin_Pack_1_IAP " + RALVENIXGameConstants.Coin_Pack_1_IAP);
						break;
					case "com.ralnovan.dai.pack2":
						RALVENIXGameConstants.Coin_Pack_2_IAP = currencycode + productList [i].price;
						Debug.Log ("Coin_Pack_2_IAP " + RALVENIXGameConstants.Coin_Pack_2_IAP);
						break;
					case "com.ralnovan.dai.pack3":
						RALVENIXGameConstants.Coin_Pack_3_IAP = currencycode + productList [i].price;
						Debug.Log ("Coin_Pack_3_IAP " + RALVENIXGameConstants.Coin_Pack_3_IAP);
						break;
					case "com.ralnovan.dai.combo":
						RALVENIXGameConstants.Combo_Pack_IAP = currencycode + productList [i].price;
						Debug.Log ("IAP_Combo_MegaPack " + RALVENIXGameConstants.Combo_Pack_IAP);
						break;
					case "com.ralnovan.dai.noads":
						RALVENIXGameConstants.No_Ads_IAP = currencycode + productList [i].price;
						Debug.Log ("NOADS " + RALVENIXGameConstants.No_Ads_IAP);
						break;
					}
				}

				for (int i = 0; i < IAP.androidPurchasedItems.Count; i++)
				{
					print( "The purchased item are as follows.... " + IAP.androidPurchasedItems[i].productId );

					// Only items in the Purchased state unlock anything.
					if(IAP.androidPurchasedItems[i].purchaseState == GooglePurchase.GooglePurchaseState.Purchased)
					{
						// The combo implies no-ads and unlocks every car with all unlock methods
						// cleared, the same as the ComboPurchased branch in
						// GenerateDynamicCarList.
						if(IAP.androidPurchasedItems[i].productId == "com.ralnovan.dai.combo") {
							RALVENIXGameConstants.ComboPurchased = true;
							RALVENIXGameConstants.NoAdsPurchased = true;
							RALVENIXAdHelper.DestroyBanner();

							for(int j=0;j<DynamicCars.Length;j++) {
								RALVENIXGameConstants.UnlockCar(DynamicCars[j]._CarName);
								DynamicCars[j]._IsCarUnlocked = true;
								DynamicCars[j]._UnlockByCoin = false;
								DynamicCars[j]._UnlockByIAP = false;
								DynamicCars[j]._UnlockByVideo = false;
							}

						}


						if(IAP.androidPurchasedItems[i].productId == "com.ralnovan.dai.noads") {
							RALVENIXGameConstants.NoAdsPurchased = true;
							RALVENIXAdHelper.DestroyBanner();
						}
						
						// No break here, so every car sharing the purchased id is unlocked.
						for(int j=0;j<DynamicCars.Length;j++) {
							if(IAP.androidPurchasedItems[i].productId == DynamicCars[j]._IAP_id)
							{
								RALVENIXGameConstants.UnlockCar(DynamicCars[j]._CarName);
								DynamicCars[j]._IsCarUnlocked = true;
								DynamicCars[j]._UnlockByCoin = false;
								DynamicCars[j]._UnlockByIAP = false;
								DynamicCars[j]._UnlockByVideo = false;
							}
						}
					}
				}

				// Rebuilt so the sorted list shows the new prices and unlocks; the SUV and concept
				// lists keep what GenerateDynamicCarList built.
				SortedDynamicCars.Clear();

				for(int i=0;i<DynamicCars.Length;i++) {
					SortedDynamicCars.Add(DynamicCars[i]);
				}
					
				SortedDynamicCars = SortedDynamicCars.OrderBy(x => x._CarNumbInGarage).ToList();

				for(int j=0;j<SortedDynamicCars.Count;j++) {
					Debug.Log ("SortedDynamicCars IAPValue " + SortedDynamicCars[j]._IAPValue);
				}
			}
			else
			{
				Debug.Log ("Product List Null!");
			}

		} );
		// Logged once the request is issued, which need not mean the callback has run.
		Debug.Log ("LoadGarageData Done");
	}


	/// <summary>
	/// Losing focus counts as paused; pausing and resuming set the same flag through
	/// OnApplicationPause.
	/// </summary>
	void OnApplicationFocus(bool hasFocus)
	{
		isPaused = !hasFocus;
	}


	void OnApplicationPause(bool pauseStatus)
	{
		isPaused = pauseStatus;
	}
}
