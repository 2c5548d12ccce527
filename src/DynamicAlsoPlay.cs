/*
 * Fills six cross-promotion slots, each a picture with a click link and a campaign id, first from
 * what earlier runs saved on the device and then from a server JSON feed. Start sets the file path
 * pattern, loads saved PNG files and PlayerPrefs values (falling back to default sprites and
 * inspector values), and, if a network is reported, starts a coroutine that downloads changed slot
 * images, shows them, writes them to disk and stores their links for the next launch. Tap handlers
 * open a slot's link and log analytics, or show a no-connection popup when offline.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;
using System.Collections.Generic;
using System.IO;


public class DynamicAlsoPlay : MonoBehaviour
{
    public static DynamicAlsoPlay alsoPlay;

    public GameObject AlsoPlay_1;
    public GameObject AlsoPlay_2;
    public GameObject AlsoPlay_3;
    public GameObject AlsoPlay_4;

    /// <summary>
    /// Slot displays one to six. List order in LoadLocalAlsoPlayData ties index i to slot i+1, the
    /// same number used in file names and pref keys.
    /// </summary>
    public RawImage alsoPlayImg01;
    public RawImage alsoPlayImg02;
    public RawImage alsoPlayImg03;
    public RawImage alsoPlayImg04;
    public RawImage alsoPlayImg05;
    public RawImage alsoPlayImg06;

    /// <summary>
    /// Inspector values are the fallback links. LoadLocalAlsoPlayData replaces each with a
    /// non-empty saved pref, and the fetch coroutine replaces it with the server value.
    /// </summary>
    public string clickURL01;
    public string clickURL02;
    public string clickURL03;
    public string clickURL04;
    public string clickURL05;
    public string clickURL06;

    /// <summary>
    /// In this class these addresses feed only the analytics events sent on tap; the images
    /// themselves come from disk or a download.
    /// </summary>
    public string ImageURL01;
    public string ImageURL02;
    public string ImageURL03;
    public string ImageURL04;
    public string ImageURL05;
    public string ImageURL06;

    /// <summary>
    /// Campaign ids, sent as campaign_id in the tap event.
    /// </summary>
    public string promo01;
    public string promo02;
    public string promo03;
    public string promo04;
    public string promo05;
    public string promo06;

    /// <summary>
    /// One request per slot, kept in a field while the coroutine waits on it.
    /// </summary>
    private WWW imgBigLink01;
    private WWW imgBigLink02;
    private WWW imgBigLink03;
    private WWW imgBigLink04;
    private WWW imgBigLink05;
    private WWW imgBigLink06;

    /// <summary>
    /// Static so other scripts can read it without a reference. Start clears it, and only a
    /// successful, fully parsed fetch sets it.
    /// </summary>
    public static bool bDataLoad;

    /// <summary>
    /// Pref key patterns where {0} is the one-based slot number, so slot three reads
    /// also_play_image_url_3.
    /// </summary>
    private readonly string IMAGE_URL_FORMAT = "also_play_image_url_{0}";
    private readonly string CLICK_URL_FORMAT = "also_play_click_url_{0}";
    private readonly string CAMPAIGN_FORMAT = "also_play_campaign_{0}";

    /// <summary>
    /// Empty until Start fills it. Loading or saving images before that would use an empty pattern,
    /// so Start sets it first.
    /// </summary>
    private static string PERSISTENT_PATH_FORMAT = string.Empty;

    /// <summary>
    /// Shown when a slot has no saved file; a null sprite here would throw in
    /// LoadLocalAlsoPlayData.
    /// </summary>
    public Sprite defaultImage01;
    public Sprite defaultImage02;
    public Sprite defaultImage03;
    public Sprite defaultImage04;
    public Sprite defaultImage05;
    public Sprite defaultImage06;

    /// <summary>
    /// Order matters here: the path pattern comes first, then the flag reset, then local loading,
    /// then the optional fetch that may overwrite what was loaded.
    /// </summary>
    void Start()
    {
        PERSISTENT_PATH_FORMAT = Application.persistentDataPath + "/alsoPlayImg_{0}.alsoplay";

        // Reset because the field is static and keeps its value between instances and scene loads.
        bDataLoad = false;
        
        // Loaded before any fetch, so slots show saved or default content at once, even offline.
        LoadLocalAlsoPlayData();

        // Without a reported network nothing is fetched, and the local data stays for this
        // session.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            StartCoroutine(FetchPromoData_alsoplay());
        }
        else
        {
        }
    }

    /// <summary>
    /// The string lists copy the fields' values, so edits to list entries don't touch the fields;
    /// the assignments after the loop copy them back. The RawImage list holds component references,
    /// so setting a texture through it changes the shown image.
    /// </summary>
    void LoadLocalAlsoPlayData()
    {
        List<RawImage> rawImages = new List<RawImage>
        {
            alsoPlayImg01,
            alsoPlayImg02,
            alsoPlayImg03,
            alsoPlayImg04,
            alsoPlayImg05,
            alsoPlayImg06
        };

        List<Sprite> defaultImages = new List<Sprite>
        {
            defaultImage01,
            defaultImage02,
            defaultImage03,
            defaultImage04,
            defaultImage05,
            defaultImage06
        };

        List<string> clickURLS = new List<string>
        {
            clickURL01,
            clickURL02,
            clickURL03,
            clickURL04,
            clickURL05,
            clickURL06
        };

        List<string> imageURLS = new List<string>
        {
            ImageURL01,
            ImageURL02,
            ImageURL03,
            ImageURL04,
            ImageURL05,
            ImageURL06
        };

        List<string> promoIDS = new List<string>
        {
            promo01,
            promo02,
            promo03,
            promo04,
            promo05,
            promo06
        };

        // Load local data
        for (int i = 0; i < rawImages.Count; i++)
        {
            // Load image from persistent path
            string path = string.Format(PERSISTENT_PATH_FORMAT, (i + 1).ToString());
            // For i = 0 the path is the persistent data folder followed by
            // /alsoPlayImg_1.alsoplay.
            Debug.Log(path);
            if (File.Exists(path))
            {
                byte[] imageBytes = File.ReadAllBytes(path);
                // The 1x1 size is a placeholder; LoadImage resizes the texture to the decoded
                // image.
                Texture2D texture2D = new Texture2D(1, 1, TextureFormat.ARGB32, false);
                texture2D.LoadImage(imageBytes);
                rawImages[i].texture = texture2D;
            }
            else
            {
                // With no saved file yet, as on a first run, the default sprite's texture is
                // shown.
                rawImages[i].texture = defaultImages[i].texture;
            }

            // Fetch URL's from player prefs
            string urlFromForMatIMG = PlayerPrefs.GetString(string.Format(IMAGE_URL_FORMAT, (i + 1).ToString()), string.Empty);
            // A missing key returns the empty default, which leaves the inspector value in place.
            string urlFromForMatCLK = PlayerPrefs.GetString(string.Format(CLICK_URL_FORMAT, (i + 1).ToString()), string.Empty);
            string campaignFromForMat = PlayerPrefs.GetString(string.Format(CAMPAIGN_FORMAT, (i + 1).ToString()), string.Empty);

            // Only non-empty saved values override, so a stored empty string keeps the inspector
            // default.
            if (!string.IsNullOrEmpty(urlFromForMatIMG))
            {
                imageURLS[i] = urlFromForMatIMG;
            }

            if (!string.IsNullOrEmpty(urlFromForMatCLK))
            {
                clickURLS[i] = urlFromForMatCLK;
            }

            if (!string.IsNullOrEmpty(campaignFromForMat))
            {
                promoIDS[i] = campaignFromForMat;
            }
        }
        ImageURL01 = imageURLS[0]; ImageURL02 = imageURLS[1]; ImageURL03 = imageURLS[2]; ImageURL04 = imageURLS[3]; ImageURL05 = imageURLS[4]; ImageURL06 = imageURLS[5];
        clickURL01 = clickURLS[0]; clickURL02 = clickURLS[1]; clickURL03 = clickURLS[2]; clickURL04 = clickURLS[3]; clickURL05 = clickURLS[4]; clickURL06 = clickURLS[5];
        promo01 = promoIDS[0]; promo02 = promoIDS[1]; promo03 = promoIDS[2]; promo04 = promoIDS[3]; promo05 = promoIDS[4]; promo06 = promoIDS[5];
    }

    /// <summary>
    /// Expects result.more_games with keys one to six, each holding image_url, click_url and
    /// campaign. If a lookup finds nothing, the next index or ToString meets null and throws, which
    /// ends the coroutine; later slots keep their local data and the flag stays false. Slots are
    /// handled in order, and each download is awaited before the next slot starts.
    /// </summary>
    public IEnumerator FetchPromoData_alsoplay()
    {
        WWW req = new WWW(RALVENIXGameConstants.dynamicDataLink);
        yield return req;

        // On a failed request the else branch only logs, and all slots keep what
        // LoadLocalAlsoPlayData set.
        if (req.error == null) //here to check for internet connection
        {
            // If the decoded root is not a Hashtable the cast throws; if it is null, the next
            // lookup throws.
            var reqData = (Hashtable)MiniJSON.jsonDecode(req.text);

            var result = reqData["result"] as Hashtable;

            var promo = result["more_games"] as Hashtable;

            var promoNo_1 = promo["one"] as Hashtable;
            // image_url is read before the change check but used only when the slot refreshes.
            string imgUrl01 = promoNo_1["image_url"].ToString();


            // Refreshes unless the server click link equals both the field and the saved pref. On
            // a first run the pref is empty, so the slot downloads. A new image_url under an
            // unchanged click link is not downloaded.
            if (promoNo_1["click_url"].ToString() != clickURL01 || promoNo_1["click_url"].ToString() != PlayerPrefs.GetString(string.Format(CLICK_URL_FORMAT, "1"), string.Empty))
            {
                imgBigLink01 = new WWW(imgUrl01);
                yield return imgBigLink01;

                // On success the slot shows the new texture and its PNG becomes slot file 1, which
                // LoadLocalAlsoPlayData reads on the next launch. On failure the slot keeps its
                // current texture.
                if (imgBigLink01.error == null && imgBigLink01.texture != null)
                {
                    alsoPlayImg01.texture = imgBigLink01.texture;
                    // Save image locally
                    File.WriteAllBytes(string.Format(PERSISTENT_PATH_FORMAT, "1"), imgBigLink01.texture.EncodeToPNG());
                }

                // Links and campaign are updated and saved even when the image failed. On the next
                // launch the click link then matches, and this slot is skipped until the server
                // changes it.
                clickURL01 = promoNo_1["click_url"].ToString();
                promo01 = promoNo_1["campaign"].ToString();
                ImageURL01 = imgUrl01;

                // Save URL in player prefs for persistance
                PlayerPrefs.SetString(string.Format(IMAGE_URL_FORMAT, "1"), imgUrl01);
                PlayerPrefs.SetString(string.Format(CLICK_URL_FORMAT, "1"), clickURL01);
                PlayerPrefs.SetString(string.Format(CAMPAIGN_FORMAT, "1"), promo01);
            }

            // Slot two repeats slot one's steps with key two, file 2 and pref suffix 2.
            var promoNo_2 = promo["two"] as Hashtable;
            string imgUrl02 = promoNo_2["image_url"].ToString();


            if (promoNo_2["click_url"].ToString() != clickURL02 || promoNo_2["click_url"].ToString() != PlayerPrefs.GetString(string.Format(CLICK_URL_FORMAT, "2"), string.Empty))
            {
                imgBigLink02 = new WWW(imgUrl02);
                yield return imgBigLink02;

                if (imgBigLink02.error == null && imgBigLink02.texture != null)
                {
                    alsoPlayImg02.texture = imgBigLink02.texture;
                    // Save image locally
                    File.WriteAllBytes(string.Format(PERSISTENT_PATH_FORMAT, "2"), imgBigLink02.texture.EncodeToPNG());
                }

                clickURL02 = promoNo_2["click_url"].ToString();
                promo02 = promoNo_2["campaign"].ToString();
                ImageURL02 = imgUrl02;

                // Save URL in player prefs for persistance
                PlayerPrefs.SetString(string.Format(IMAGE_URL_FORMAT, "2"), imgUrl02);
                PlayerPrefs.SetString(string.Format(CLICK_URL_FORMAT, "2"), clickURL02);
                PlayerPrefs.SetString(string.Format(CAMPAIGN_FORMAT, "2"), promo02);
            }

            // Slot three uses the same steps, with key three and suffix 3.
            var promoNo_3 = promo["three"] as Hashtable;
            string imgUrl03 = promoNo_3["image_url"].ToString();


            if (promoNo_3["click_url"].ToString() != clickURL03 || promoNo_3["click_url"].ToString() != PlayerPrefs.GetString(string.Format(CLICK_URL_FORMAT, "3"), string.Empty))
            {
                imgBigLink03 = new WWW(imgUrl03);
                yield return imgBigLink03;

                if (imgBigLink03.error == null && imgBigLink03.texture != null)
                {
                    alsoPlayImg03.texture = imgBigLink03.texture;
                    // Save image locally
                    File.WriteAllBytes(string.Format(PERSISTENT_PATH_FORMAT, "3"), imgBigLink03.texture.EncodeToPNG());
                }

                clickURL03 = promoNo_3["click_url"].ToString();
                promo03 = promoNo_3["campaign"].ToString();
                ImageURL03 = imgUrl03;

                // Save URL in player prefs for persistance
                PlayerPrefs.SetString(string.Format(IMAGE_URL_FORMAT, "3"), imgUrl03);
                PlayerPrefs.SetString(string.Format(CLICK_URL_FORMAT, "3"), clickURL03);
                PlayerPrefs.SetString(string.Format(CAMPAIGN_FORMAT, "3"), promo03);
            }

            // Slot four uses the same steps, with key four and suffix 4.
            var promoNo_4 = promo["four"] as Hashtable;
            string imgUrl04 = promoNo_4["image_url"].ToString();


            if (promoNo_4["click_url"].ToString() != clickURL04 || promoNo_4["click_url"].ToString() != PlayerPrefs.GetString(string.Format(CLICK_URL_FORMAT, "4"), string.Empty))
            {
                imgBigLink04 = new WWW(imgUrl04);
                yield return imgBigLink04;

                if (imgBigLink04.error == null && imgBigLink04.texture != null)
                {
                    alsoPlayImg04.texture = imgBigLink04.texture;
                    // Save image locally
                    File.WriteAllBytes(string.Format(PERSISTENT_PATH_FORMAT, "4"), imgBigLink04.texture.EncodeToPNG());
                }

                clickURL04 = promoNo_4["click_url"].ToString();
                promo04 = promoNo_4["campaign"].ToString();
                ImageURL04 = imgUrl04;

                // Save URL in player prefs for persistance
                PlayerPrefs.SetString(string.Format(IMAGE_URL_FORMAT, "4"), imgUrl04);
                PlayerPrefs.SetString(string.Format(CLICK_URL_FORMAT, "4"), clickURL04);
                PlayerPrefs.SetString(string.Format(CAMPAIGN_FORMAT, "4"), promo04);
            }

            // Slot five uses the same steps, with key five and suffix 5.
            var promoNo_5 = promo["five"] as Hashtable;
            string imgUrl05 = promoNo_5["image_url"].ToString();


            if (promoNo_5["click_url"].ToString() != clickURL05 || promoNo_5["click_url"].ToString() != PlayerPrefs.GetString(string.Format(CLICK_URL_FORMAT, "5"), string.Empty))
            {
                imgBigLink05 = new WWW(imgUrl05);
                yield return imgBigLink05;

                if (imgBigLink05.error == null && imgBigLink05.texture != null)
                {
                    alsoPlayImg05.texture = imgBigLink05.texture;
                    // Save image locally
                    File.WriteAllBytes(string.Format(PERSISTENT_PATH_FORMAT, "5"), imgBigLink05.texture.EncodeToPNG());
                }

                clickURL05 = promoNo_5["click_url"].ToString();
                promo05 = promoNo_5["campaign"].ToString();
                ImageURL05 = imgUrl05;

                // Save URL in player prefs for persistance
                PlayerPrefs.SetString(string.Format(IMAGE_URL_FORMAT, "5"), imgUrl05);
                PlayerPrefs.SetString(string.Format(CLICK_URL_FORMAT, "5"), clickURL05);
                PlayerPrefs.SetString(string.Format(CAMPAIGN_FORMAT, "5"), promo05);
            }

            // Slot six uses the same steps, with key six and suffix 6.
            var promoNo_6 = promo["six"] as Hashtable;
            string imgUrl06 = promoNo_6["image_url"].ToString();


            if (promoNo_6["click_url"].ToString() != clickURL06 || promoNo_6["click_url"].ToString() != PlayerPrefs.GetString(string.Format(CLICK_URL_FORMAT, "6"), string.Empty))
            {
                imgBigLink06 = new WWW(imgUrl06);
                yield return imgBigLink06;

                if (imgBigLink06.error == null && imgBigLink06.texture != null)
                {
                    alsoPlayImg06.texture = imgBigLink06.texture;
                    // Save image locally
                    File.WriteAllBytes(string.Format(PERSISTENT_PATH_FORMAT, "6"), imgBigLink06.texture.EncodeToPNG());
                }

                clickURL06 = promoNo_6["click_url"].ToString();
                promo06 = promoNo_6["campaign"].ToString();
                ImageURL06 = imgUrl06;

                // Save URL in player prefs for persistance
                PlayerPrefs.SetString(string.Format(IMAGE_URL_FORMAT, "6"), imgUrl06);
                PlayerPrefs.SetString(string.Format(CLICK_URL_FORMAT, "6"), clickURL06);
                PlayerPrefs.SetString(string.Format(CAMPAIGN_FORMAT, "6"), promo06);
            }

            // Reached only after all six slots parsed. The flag depends on slot one alone, whose
            // texture LoadLocalAlsoPlayData already set from file or default.
            if (alsoPlayImg01.texture != null)
            {
                bDataLoad = true;
            }
        }
        else
        {
            Debug.Log("Error! Error!");
        }
    }

    /// <summary>
    /// The four promoButton handlers only log a tap event and open no link.
    /// </summary>
    public void promoButton_1()
    {
        GAHelper.LogEvent("View Cross promotion - 1", "Tapped");
    }

    public void promoButton_2()
    {
        GAHelper.LogEvent("View Cross promotion - 2", "Tapped");
    }

    public void promoButton_3()
    {
        GAHelper.LogEvent("View Cross promotion - 3", "Tapped");
    }

    public void promoButton_4()
    {
        GAHelper.LogEvent("View Cross promotion - 4", "Tapped");
    }

    /// <summary>
    /// Opens the slot's current link, then logs its image address, session count, days since
    /// install and last unlocked level. It also logs one event with slot, session, days, campaign
    /// id and action. Taps before the fetch finishes use the locally loaded values.
    /// </summary>
    public void promoClick1()
    {
        // Checks only that a network type is reported; opening and logging don't wait for any
        // response.
        if(Application.internetReachability != NetworkReachability.NotReachable)
        {
            Application.OpenURL(clickURL01);
            GAHelper.LogEvent("Cross promotion - 1", "Image URL", ImageURL01, 1);
            GAHelper.LogEvent("Cross promotion - 1", "Session", RALVENIXGameConstants.SessionCounter.ToString(), 1);
            GAHelper.LogEvent("Cross promotion - 1", "Day", DateMaster.instance.returnDays().ToString(), 1);
            GAHelper.LogEvent("Cross promotion - 1", "Last unlocked level", "Academy-" + RALVENIXGameConstants.LastUnlockedLevel.ToString(), 1);
            GAHelper.LogFirebaseEvent("also_play_hoemescreen", "slot", 1, "session", RALVENIXGameConstants.SessionCounter, "days_since_install", DateMaster.instance.returnDays().ToString(), "campaign_id", promo01, "action", "tap");
        }
        else
        {
            // Offline, the link is not opened and nothing is logged; a popup explains why.
            EventManager.PopupEvent(true, "NO INTERNET CONNECTION", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER."); 
        }
    }

    /// <summary>
    /// Same as promoClick1, using slot two's link, image address and campaign.
    /// </summary>
    public void promoClick2()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            Application.OpenURL(clickURL02);
            GAHelper.LogEvent("Cross promotion - 2", "Image URL", ImageURL02, 1);
            GAHelper.LogEvent("Cross promotion - 2", "Session", RALVENIXGameConstants.SessionCounter.ToString(), 1);
            GAHelper.LogEvent("Cross promotion - 2", "Day", DateMaster.instance.returnDays().ToString(), 1);
            GAHelper.LogEvent("Cross promotion - 2", "Last unlocked level", "Academy-" + RALVENIXGameConstants.LastUnlockedLevel.ToString(), 1);
            GAHelper.LogFirebaseEvent("also_play_hoemescreen", "slot", 2, "session", RALVENIXGameConstants.SessionCounter, "days_since_install", DateMaster.instance.returnDays().ToString(), "campaign_id", promo02, "action", "tap");
        }
        else
        {
            EventManager.PopupEvent(true, "NO INTERNET CONNECTION", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.");
        }
    }

    /// <summary>
    /// Same as promoClick1, using slot three's link, image address and campaign.
    /// </summary>
    public void promoClick3()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            Application.OpenURL(clickURL03);
            GAHelper.LogEvent("Cross promotion - 3", "Image URL", ImageURL03, 1);
            GAHelper.LogEvent("Cross promotion - 3", "Session", RALVENIXGameConstants.SessionCounter.ToString(), 1);
            GAHelper.LogEvent("Cross promotion - 3", "Day", DateMaster.instance.returnDays().ToString(), 1);
            GAHelper.LogEvent("Cross promotion - 3", "Last unlocked level", "Academy-" + RALVENIXGameConstants.LastUnlockedLevel.ToString(), 1);
            GAHelper.LogFirebaseEvent("also_play_hoemescreen", "slot", 3, "session", RALVENIXGameConstants.SessionCounter, "days_since_install", DateMaster.instance.returnDays().ToString(), "campaign_id", promo03, "action", "tap");
        }
        else
        {
            EventManager.PopupEvent(true, "NO INTERNET CONNECTION", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.");
        }
    }

    /// <summary>
    /// Same as promoClick1, using slot four's link, image address and campaign.
    /// </summary>
    public void promoClick4()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            Application.OpenURL(clickURL04);
            GAHelper.LogEvent("Cross promotion - 4", "Image URL", ImageURL04, 1);
            GAHelper.LogEvent("Cross promotion - 4", "Session", RALVENIXGameConstants.SessionCounter.ToString(), 1);
            GAHelper.LogEvent("Cross promotion - 4", "Day", DateMaster.instance.returnDays().ToString(), 1);
            GAHelper.LogEvent("Cross promotion - 4", "Last unlocked level", "Academy-" + RALVENIXGameConstants.LastUnlockedLevel.ToString(), 1);
            GAHelper.LogFirebaseEvent("also_play_hoemescreen", "slot", 4, "session", RALVENIXGameConstants.SessionCounter, "days_since_install", DateMaster.instance.returnDays().ToString(), "campaign_id", promo04, "action", "tap");
        }
        else
        {
            EventManager.PopupEvent(true, "NO INTERNET CONNECTION", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.");
        }
    }

    /// <summary>
    /// Same as promoClick1, using slot five's link, image address and campaign.
    /// </summary>
    public void promoClick5()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            Application.OpenURL(clickURL05);
            GAHelper.LogEvent("Cross promotion - 5", "Image URL", ImageURL05, 1);
            GAHelper.LogEvent("Cross promotion - 5", "Session", RALVENIXGameConstants.SessionCounter.ToString(), 1);
            GAHelper.LogEvent("Cross promotion - 5", "Day", DateMaster.instance.returnDays().ToString(), 1);
            GAHelper.LogEvent("Cross promotion - 5", "Last unlocked level", "Academy-" + RALVENIXGameConstants.LastUnlockedLevel.ToString(), 1);
            GAHelper.LogFirebaseEvent("also_play_hoemescreen", "slot", 5, "session", RALVENIXGameConstants.SessionCounter, "days_since_install", DateMaster.instance.returnDays().ToString(), "campaign_id", promo05, "action", "tap");
        }
        else
        {
            EventManager.PopupEvent(true, "NO INTERNET CONNECTION", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.");
        }
    }

    /// <summary>
    /// Same as promoClick1, using slot six's link, image address and campaign.
    /// </summary>
    public void promoClick6()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            Application.OpenURL(clickURL06);
            GAHelper.LogEvent("Cross promotion - 6", "Image URL", ImageURL06, 1);
            GAHelper.LogEvent("Cross promotion - 6", "Session", RALVENIXGameConstants.SessionCounter.ToString(), 1);
            GAHelper.LogEvent("Cross promotion - 6", "Day", DateMaster.instance.returnDays().ToString(), 1);
            GAHelper.LogEvent("Cross promotion - 6", "Last unlocked level", "Academy-" + RALVENIXGameConstants.LastUnlockedLevel.ToString(), 1);
            GAHelper.LogFirebaseEvent("also_play_hoemescreen", "slot", 6, "session", RALVENIXGameConstants.SessionCounter, "days_since_install", DateMaster.instance.returnDays().ToString(), "campaign_id", promo06, "action", "tap");
        }
        else
        {
            EventManager.PopupEvent(true, "NO INTERNET CONNECTION", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.");
        }
    }
}
