/*
 * Keeps one persistent component that fetches a dynamic promo config at start and after every
 * scene load. Each promo entry whose image URL differs from the saved one is downloaded and
 * written as a PNG under persistentDataPath, and its URLs are stored in PlayerPrefs by index.
 * showYoYo cycles through the cached images using a rotating PlayerPrefs index, sets the RawImage
 * and logs a Firebase event.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class RALVENIXYoYocaching : MonoBehaviour {


	public static RALVENIXYoYocaching yoyo;

	#region Instance Variables Creation
	/// <summary>
	/// Holds at most one image at a time, because it is cleared before each add.
	/// </summary>
	private Dictionary<int, byte[]> savedYoYos = new Dictionary<int, byte[]>();
	[SerializeField] private RawImage yoyoImage;
	public static bool yoyoLoaded;
	public static string yoyoClickURL;
	#endregion

	#region Awake
	void Awake()
	{
		if(yoyo == null)
		{
			DontDestroyOnLoad(gameObject);
			yoyo = this;
		}
		else if(yoyo!=this)
		{
			Destroy(gameObject);
		}

	}
	#endregion


	#region Yoyo Fatch
	void Start () {
		// Every scene load starts another fetch through OnLevelLoaded.
		SceneManager.sceneLoaded += OnLevelLoaded;
		StartCoroutine ("FatchDynamicyoyo");
	}

	void OnDisable()
	{
		SceneManager.sceneLoaded -= OnLevelLoaded;
	}



	void OnLevelLoaded(Scene s , LoadSceneMode mode)
	{
		CheckForYoYo();
	}






	public void CheckForYoYo()
	{
		StartCoroutine ("FatchDynamicyoyo");
	}

	IEnumerator FatchDynamicyoyo(){

		// Wait until caching system is ready
		while (!Caching.ready)
		{
			// Waits a frame at a time until Unity's Caching system reports ready.
			yield return null;
		}

		if(Application.internetReachability != NetworkReachability.NotReachable)
		{

			WWW req = new WWW(RALVENIXGameConstants.dynamicDataLink);

			yield return req;
			if(req.error==null)
			{
				Hashtable reqData = (Hashtable)MiniJSON.jsonDecode(req.text);
				var result = reqData?["result"] as Hashtable;
				if(result!=null)
				{
					var yoyos = result["ingame_multi_promo"] as Hashtable;
					if(yoyos!=null)
					{
						// JSON keys "1".."Count" map to stored indexes 0..Count-1; key "1" becomes
						// index 0 and the file yoyoImg_0.yoyo.
						for(int i=0;i<yoyos.Count;i++)
						{
							var yoyoEntry = yoyos[(i+1).ToString()] as Hashtable;
							// A missing entry or an unchanged image URL skips the download, but
							// still marks promos as loaded.
							if(yoyoEntry!= null && PlayerPrefs.GetString("yoyo_image_url"+i)!=yoyoEntry["image_url"].ToString())
							{

								WWW www_yoyoImage = new WWW(yoyoEntry["image_url"].ToString());
								yield return www_yoyoImage;


								// Only the image request's error is checked below; the click and
								// campaign values saved later come from the JSON, not from these
								// responses.
								WWW www_yoyoClickurl = new WWW(yoyoEntry["click_url"].ToString());
								yield return www_yoyoClickurl;


								WWW www_yoyoCampaign = new WWW(yoyoEntry["campaign"].ToString());
								yield return www_yoyoCampaign;



								// Check if there was an error
								if (!string.IsNullOrEmpty(www_yoyoImage.error))
								{
									// On an image error nothing is saved, so the old URL stays in
									// PlayerPrefs and the entry is retried on the next fetch.
									yield return null;
								}
								else
								{
									yoyoLoaded = true;
									PlayerPrefs.SetInt("yoyoCount",yoyos.Count);
									PlayerPrefs.SetString("yoyo_image_url"+i,yoyoEntry["image_url"].ToString());
									PlayerPrefs.SetString("yoyo_click_url"+i,yoyoEntry["click_url"].ToString());
									PlayerPrefs.SetString("yoyo_campaign"+i,yoyoEntry["campaign"].ToString());
									savedYoYos.Clear();
									savedYoYos.Add(i,www_yoyoImage.texture.EncodeToPNG());

									File.WriteAllBytes(Application.persistentDataPath +"/" +"yoyoImg_"+ i + ".yoyo", savedYoYos[i]);
								}

							}
							else
							{
								yoyoLoaded = true;
							}
						}
					}

				}
			}
		}
	}
	#endregion

	#region Yoyo Display
	public void showYoYo()
	{
		if(yoyoLoaded){
			// Rotation: with yoyoCount 3, a stored index of 3 wraps to 0; the image shown is this
			// index, and the index plus one is saved for next time.
			int pref = PlayerPrefs.GetInt("currentyoyocount",0);
			if(pref>PlayerPrefs.GetInt("yoyoCount",0)-1){
				pref = 0;
			}
			// Throws if the file for this index was never written.
			byte[] bytes = File.ReadAllBytes (Application.persistentDataPath + "/" + "yoyoImg_" + pref + ".yoyo");
			Texture2D tex = new Texture2D (1, 1);
			// LoadImage replaces the 1x1 placeholder with the decoded image and its real size.
			tex.LoadImage (bytes);
			yoyoImage.texture = tex;

			string campaignURL = PlayerPrefs.GetString("yoyo_campaign"+pref);
			pref++;
			PlayerPrefs.SetInt("currentyoyocount",pref);

			GAHelper.LogFirebaseEvent("yoyo_endscreen", "action","shown", "chapter_name",RALVENIXGameConstants.gameMode,"current_level_played",RALVENIXGameConstants.lastPlayedLevel,"session", RALVENIXGameConstants.SessionCounter,"days_since_install", DateMaster.instance.returnDays().ToString(),"campaign",campaignURL);
		}
	}
	#endregion
}
