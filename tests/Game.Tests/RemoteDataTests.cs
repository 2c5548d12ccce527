/*
 * Serves remote config JSON and PNG images from a LocalServer and checks how RALVENIXDynamic,
 * DynamicAlsoPlay and RALVENIXYoYocaching apply them. The constructor points dynamicDataLink at
 * the server before any test builds a component, and Dispose stops the server. Config builds the
 * full JSON with a value for every key. Tests override keys, cut parts out with string
 * replacement, or go offline, then check which values change and which keep their defaults. Png
 * and Chunk write real PNG files whose width tags each image, so a tile's texture or a cache file
 * shows which download it came from.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class RemoteDataTests : GameTest, IDisposable
{
	/// <summary>
	/// xUnit creates a new instance for each test, so every test gets its own server and its own
	/// files.
	/// </summary>
	readonly LocalServer server = new LocalServer ();

	public RemoteDataTests ()
	{
		RALVENIXGameConstants.dynamicDataLink = server.Url + "dynamic_data.json";
	}

	/// <summary>
	/// Stops the server, then runs the inherited cleanup.
	/// </summary>
	void IDisposable.Dispose () { server.Dispose (); Dispose (); }

	/// <summary>A valid RGB PNG of the given size (its width tells the images apart).</summary>
	static byte[] Png (int width, int height = 1)
	{
		MemoryStream png = new MemoryStream ();
		// The standard eight-byte PNG signature comes first.
		png.Write (new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
		byte[] header = new byte[13];
		// Width is written big-endian over four bytes. Height is written only into its lowest
		// byte.
		header [0] = (byte)(width >> 24); header [1] = (byte)(width >> 16); header [2] = (byte)(width >> 8); header [3] = (byte)width;
		// Bit depth 8 and colour type 2 give 8-bit RGB. Compression, filter and interlace stay 0.
		header [7] = (byte)height; header [8] = 8; header [9] = 2;
		Chunk (png, "IHDR", header);
		MemoryStream data = new MemoryStream ();
		// leaveOpen is true, so data can still be read once disposing the zlib stream has flushed
		// it.
		using (ZLibStream z = new ZLibStream (data, CompressionLevel.Optimal, true))
			for (int y = 0; y < height; y++) z.Write (new byte[1 + 3 * width]);
		Chunk (png, "IDAT", data.ToArray ());
		Chunk (png, "IEND", new byte[0]);
		return png.ToArray ();
	}

	static void Chunk (MemoryStream png, string type, byte[] data)
	{
		byte[] head = Encoding.ASCII.GetBytes (type);
		png.Write (new[] { (byte)(data.Length >> 24), (byte)(data.Length >> 16), (byte)(data.Length >> 8), (byte)data.Length });
		png.Write (head);
		png.Write (data);
		// Bitwise CRC-32 with the reflected polynomial, starting from all bits set and flipped
		// again at the end, as PNG defines it.
		uint crc = 0xFFFFFFFF;
		foreach (byte b in head.Concat (data)) {
			crc ^= b;
			for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
		}
		crc ^= 0xFFFFFFFF;
		png.Write (new[] { (byte)(crc >> 24), (byte)(crc >> 16), (byte)(crc >> 8), (byte)crc });
	}

	/// <summary>
	/// The six more_games keys, in order. Slot index i is paired with promo number i + 1.
	/// </summary>
	static readonly string[] Slots = { "one", "two", "three", "four", "five", "six" };

	// The remote config: every key the game reads, with extras overriding the given values.
	string Config (Dictionary<string, string> extras = null, string promoVersion = "a")
	{
		// Every value is written as a JSON string, numbers included.
		Dictionary<string, string> e = new Dictionary<string, string> {
			["interstitial_timer_ftue"] = "90", ["remote_config_cache_seconds"] = "600",
			["coin_pack_1"] = "2500", ["coin_pack_2"] = "7000", ["coin_pack_3"] = "16000", ["colorsliderunlock_coins"] = "600",
			["DefaultCoins_balance"] = "300", ["RewardVideo_coins"] = "150", ["UnlockFreeDrive_coins"] = "11000",
			["UnlockChallenges_coins"] = "9000", ["UnlockNight_coins"] = "6000", ["UnlockNight_Video"] = "4",
			["UnlockChallenges_Video"] = "6", ["UnlockFreeDrive_Video"] = "9", ["UnlockNight_XP"] = "3", ["UnlockChallenges_XP"] = "6",
			["UnlockFreeDrive_XP"] = "9", ["XPBonusMultiplier"] = "2.5", ["RewardInterval"] = "6", ["ColorPickerUnlockVideosCount"] = "3",
			["isUnlockingCarUnlockColors"] = "1", ["RoadSignsReward_coins"] = "12", ["RoadSignsPenalty_coins"] = "11",
			["TrafficSignalReward_coins"] = "13", ["TrafficSignalPenalty_coins"] = "14", ["BlinkersReward_coins"] = "6",
			["BlinkersPenalty_coins"] = "7", ["SeatBeltReward_coins"] = "15", ["SeatBeltPenalty_coins"] = "16",
			["EngineStartReward_coins"] = "20", ["InGameBanner"] = "0", ["revive_coins"] = "250",
			["city_driving_dynamic_level_data_url"] = server.Url + "city.json", ["mission_dynamic_level_data_url"] = server.Url + "mission.json",
			["night_dynamic_level_data_url"] = server.Url + "night.json", ["grace_plays"] = "5", ["latest_version"] = "21",
			["grace_message"] = "Go online", ["free_drive_star_respawn_time"] = "40", ["free_drive_star_self_destruct_time"] = "20",
			["unlock_on_retries"] = "4", ["unlock_level_for_night_mode"] = "12", ["unlock_level_for_challenges_mode"] = "18",
			["unlock_level_for_freedrive_mode"] = "25", ["freedrive_start_coins"] = "15", ["freedrive_end_coins"] = "60",
		};
		// An extra with an existing key replaces that value; an unknown key is added.
		if (extras != null) foreach (var kv in extras) e [kv.Key] = kv.Value;
		// days(10) yields day1 to day7 as 10, 20 … 70, and days(20) yields 20 … 140. That is why
		// DailyRewardsAlternate[6] is expected to be 140.
		string days (int from) { return string.Join (",", Enumerable.Range (1, 7).Select (d => "\"day" + d + "\":\"" + (from * d) + "\"")); }
		// For slot three and version a, this yields promo3a.png, game3a and camp3a.
		string games = string.Join (",", Slots.Select ((s, i) => "\"" + s + "\":{\"image_url\":\"" + server.Url + "promo" + (i + 1) + promoVersion + ".png\",\"click_url\":\"" + server.Url + "game" + (i + 1) + promoVersion + "\",\"campaign\":\"camp" + (i + 1) + promoVersion + "\"}"));
		// Two yoyo entries, keyed 1 and 2. Their image and campaign carry the version, but their
		// click URL does not.
		string yoyo = string.Join (",", Enumerable.Range (1, 2).Select (i => "\"" + i + "\":{\"image_url\":\"" + server.Url + "yoyo" + i + promoVersion + ".png\",\"click_url\":\"" + server.Url + "yoyogame" + i + "\",\"campaign\":\"yoyo" + i + promoVersion + "\"}"));
		// interstitial_timer sits in result beside extras. The upsell order and free_gift_coins
		// are arrays appended inside extras after the string keys.
		return "{\"result\":{\"interstitial_timer\":\"45\",\"extras\":{" + string.Join (",", e.Select (kv => "\"" + kv.Key + "\":\"" + kv.Value + "\""))
			+ ",\"interim_screen_upsell_order\":[\"CAR:Hummer_H3\",\"IAP:budget\",\"IAP:bargain\",\"CAR:Ferrari_Enzo\",\"IAP:hotDeal\",\"IAP:essential\",\"IAP:mustHave\"]"
			+ ",\"free_gift_coins\":[10,20,30,40,50]},\"prizes\":{\"dailyrewards\":{" + days (10) + "},\"dailyrewards_alternate\":{" + days (20) + "}}"
			+ ",\"more_games\":{" + games + "},\"ingame_multi_promo\":{" + yoyo + "}}}";
	}

	void ServePromoImages (string version)
	{
		// Promo i gets width i for version a and i + 10 otherwise; yoyo i gets 20 + i or 30 + i.
		// Widths 1–6, 11–16, 21–22 and 31–32 never clash.
		for (int i = 1; i <= 6; i++) server.Put ("promo" + i + version + ".png", Png (i + (version == "a" ? 0 : 10)));
		for (int i = 1; i <= 2; i++) server.Put ("yoyo" + i + version + ".png", Png (20 + i + (version == "a" ? 0 : 10)));
	}

	// ---- RALVENIXDynamic

	[Fact]
	public void RemoteConfigSetsTuningDailyRewardsUpsellOrderAndFreeGiftCoins ()
	{
		server.Put ("dynamic_data.json", Config ());
		Placeholders.Build<RALVENIXDynamic> ();
		// Ten frames leave time for the request to finish and be applied.
		StandIn.Frames (10);
		Assert.Equal (45, RALVENIXGameConstants.InterstitialTimer);
		Assert.Equal (90, RALVENIXGameConstants.InterstitialTimer_ftue);
		Assert.Equal (2500, RALVENIXGameConstants.CoinPack_1);
		// DefaultCoins_balance is read into AdditionalGiveAwayCoins.
		Assert.Equal (300, RALVENIXGameConstants.AdditionalGiveAwayCoins);
		Assert.Equal (150, RALVENIXGameConstants.RewardVideo_Coins);
		Assert.Equal (2.5f, RALVENIXGameConstants.XPBonusMultiplier);
		Assert.Equal (250, RALVENIXGameConstants.revive_Coins);
		Assert.Equal (server.Url + "night.json", RALVENIXGameConstants.NightDynamicLevelDataURL);
		Assert.Equal ("Go online", RALVENIXGameConstants.Grace_plays_message);
		Assert.Equal (60, RALVENIXGameConstants.freeDriveEndCoins);
		Assert.Equal (new[] { "10", "20", "30", "40", "50", "60", "70" }, PlayerPrefsX.GetStringArray ("DailyRewards"));
		// Index 6 is day7 of days(20): 7 × 20 = 140.
		Assert.Equal ("140", PlayerPrefsX.GetStringArray ("DailyRewardsAlternate") [6]);
		Assert.Equal ("CAR:Hummer_H3", RALVENIXGameConstants.GetInterimScreenUpsellOrder [0]);
		Assert.Equal ("IAP:mustHave", RALVENIXGameConstants.interimScreenUpsellOrder [6]);
		Assert.Equal (new[] { 10, 20, 30, 40, 50 }, RALVENIXGameConstants.Rewards);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void BadRemoteValuesKeepTheDefaults ()
	{
		// Three values do not parse as numbers. DefaultCoins_balance 50 does parse, yet the assert
		// expects the 100 default to remain.
		server.Put ("dynamic_data.json", Config (new Dictionary<string, string> {
			["coin_pack_1"] = "lots", ["XPBonusMultiplier"] = "", ["revive_coins"] = "2x", ["DefaultCoins_balance"] = "50" }));
		Placeholders.Build<RALVENIXDynamic> ();
		StandIn.Frames (10);
		Assert.Equal (2000, RALVENIXGameConstants.CoinPack_1);
		Assert.Equal (1.5f, RALVENIXGameConstants.XPBonusMultiplier);
		Assert.Equal (200, RALVENIXGameConstants.revive_Coins);
		Assert.Equal (100, RALVENIXGameConstants.AdditionalGiveAwayCoins);
		// CoinPack_2 still arrives, so rejected keys do not stop the rest.
		Assert.Equal (7000, RALVENIXGameConstants.CoinPack_2);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void AMissingExtrasKeyKeepsItsDefaultAndTheRestStillLoads ()
	{
		string before = RALVENIXGameConstants.CityDrivingDynamicLevelDataURL;
		// Each removal includes the trailing comma, so the JSON stays valid.
		server.Put ("dynamic_data.json", Config ().Replace ("\"coin_pack_2\":\"7000\",", "").Replace ("\"city_driving_dynamic_level_data_url\":\"" + server.Url + "city.json\",", ""));
		Placeholders.Build<RALVENIXDynamic> ();
		StandIn.Frames (10);
		Assert.Equal (2500, RALVENIXGameConstants.CoinPack_1);
		// The 6000 default stays because the key is absent.
		Assert.Equal (6000, RALVENIXGameConstants.CoinPack_2);
		Assert.Equal (before, RALVENIXGameConstants.CityDrivingDynamicLevelDataURL);
		Assert.Equal (60, RALVENIXGameConstants.freeDriveEndCoins);
		Assert.Equal ("70", PlayerPrefsX.GetStringArray ("DailyRewards") [6]);
		Assert.Equal ("CAR:Hummer_H3", RALVENIXGameConstants.interimScreenUpsellOrder [0]);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void DecimalsAreReadTheSameWhateverTheDeviceLocale ()
	{
		System.Globalization.CultureInfo was = System.Globalization.CultureInfo.CurrentCulture;
		System.Globalization.CultureInfo comma = (System.Globalization.CultureInfo)System.Globalization.CultureInfo.InvariantCulture.Clone ();
		// Comma decimals with dot grouping, so parsing "2.5" by the current culture would not give
		// two and a half.
		comma.NumberFormat.NumberDecimalSeparator = ",";
		comma.NumberFormat.NumberGroupSeparator = ".";
		System.Globalization.CultureInfo.CurrentCulture = comma;
		try {
			server.Put ("dynamic_data.json", Config (new Dictionary<string, string> { ["RewardInterval"] = "0.5" }));
			Placeholders.Build<RALVENIXDynamic> ();
			StandIn.Frames (10);
		} finally { System.Globalization.CultureInfo.CurrentCulture = was; }
		Assert.Equal (2.5f, RALVENIXGameConstants.XPBonusMultiplier);
		Assert.Equal (0.5f, RALVENIXGameConstants.RewardInterval);
	}

	[Fact]
	public void DailyRewardsTheServerLeavesOutKeepTheLocalValues ()
	{
		string config = Config ();
		// Drops day7 from dailyrewards, with its leading comma.
		config = config.Replace (",\"day7\":\"70\"", "");
		// Cuts the whole dailyrewards_alternate object: from its leading comma through the first
		// closing brace after its key.
		config = config.Substring (0, config.IndexOf (",\"dailyrewards_alternate\"")) + config.Substring (config.IndexOf ("}", config.IndexOf ("\"dailyrewards_alternate\"")) + 1);
		server.Put ("dynamic_data.json", config);
		Placeholders.Build<RALVENIXDynamic> ();
		StandIn.Frames (10);
		// Days one to six come from the server, and the missing seventh keeps the local 1000.
		Assert.Equal (new[] { "10", "20", "30", "40", "50", "60", "1000" }, PlayerPrefsX.GetStringArray ("DailyRewards"));
		Assert.Equal (RALVENIXGameConstants.dailyRewards_alternate, PlayerPrefsX.GetStringArray ("DailyRewardsAlternate"));
		Assert.Equal ("IAP:mustHave", RALVENIXGameConstants.interimScreenUpsellOrder [6]);
		Assert.Empty (StandIn.Exceptions);
	}

	[Theory]
	[InlineData (true)]
	[InlineData (false)]
	public void WithoutAnAnswerEveryDefaultStays (bool offline)
	{
		// Offline: the config exists but cannot be reached. Online: no file is put, so the request
		// finds nothing.
		if (offline) { server.Put ("dynamic_data.json", Config ()); StandIn.Reachability = NetworkReachability.NotReachable; }
		Placeholders.Build<RALVENIXDynamic> ();
		StandIn.Frames (10);
		Assert.Equal (60, RALVENIXGameConstants.InterstitialTimer);
		Assert.Equal (100, RALVENIXGameConstants.Rewards [0]);
		// No DailyRewards key is written when no answer arrives.
		Assert.False (PlayerPrefs.HasKey ("DailyRewards"));
		Assert.Empty (StandIn.Exceptions);
	}

	// ---- DynamicAlsoPlay

	DynamicAlsoPlay AlsoPlay ()
	{
		// Ten frames let the config and image requests complete.
		DynamicAlsoPlay a = Placeholders.Build<DynamicAlsoPlay> ();
		StandIn.Frames (10);
		return a;
	}

	static RawImage[] Tiles (DynamicAlsoPlay a)
	{
		return new[] { a.alsoPlayImg01, a.alsoPlayImg02, a.alsoPlayImg03, a.alsoPlayImg04, a.alsoPlayImg05, a.alsoPlayImg06 };
	}

	[Fact]
	public void AlsoPlayTilesShowTheRemoteImagesCacheThemAndOpenTheirGame ()
	{
		Placeholders.Build<DateMaster> ();
		server.Put ("dynamic_data.json", Config ());
		ServePromoImages ("a");
		DynamicAlsoPlay a = AlsoPlay ();
		// Widths 1 to 6 show that each tile got its own promo image.
		Assert.Equal (new[] { 1, 2, 3, 4, 5, 6 }, Tiles (a).Select (t => t.texture.width));
		Assert.True (DynamicAlsoPlay.bDataLoad);
		// Each downloaded image is written byte for byte to alsoPlayImg_{i}.alsoplay under
		// persistentDataPath.
		for (int i = 1; i <= 6; i++) Assert.Equal (Png (i), File.ReadAllBytes (Application.persistentDataPath + "/alsoPlayImg_" + i + ".alsoplay"));
		a.promoClick3 ();
		Assert.Equal (new[] { server.Url + "game3a" }, StandIn.OpenedUrls);
		// The click opens game3a and stores camp3a under also_play_campaign_3.
		Assert.Equal ("camp3a", PlayerPrefs.GetString ("also_play_campaign_3"));
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void AlsoPlayTilesComeFromTheCacheWhenTheRemoteDataFails ()
	{
		Placeholders.Build<DateMaster> ();
		server.Put ("dynamic_data.json", Config ());
		ServePromoImages ("a");
		// The first instance fills the cache and is destroyed. Clearing the files then makes every
		// later request fail, so the second instance has only the cache.
		Object.DestroyImmediate (AlsoPlay ().gameObject);
		server.Files.Clear ();
		DynamicAlsoPlay a = AlsoPlay ();
		Assert.Equal (new[] { 1, 2, 3, 4, 5, 6 }, Tiles (a).Select (t => t.texture.width));
		Assert.False (DynamicAlsoPlay.bDataLoad);
		a.promoClick5 ();
		Assert.Equal (new[] { server.Url + "game5a" }, StandIn.OpenedUrls);
		Assert.Equal ("camp5a", a.promo05);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void AlsoPlayDownloadsOnlyTheTilesWhoseGameChanged ()
	{
		server.Put ("dynamic_data.json", Config ());
		ServePromoImages ("a");
		Object.DestroyImmediate (AlsoPlay ().gameObject);
		// Everything moves to version b except slot one, which keeps its version a image and game
		// URLs.
		server.Put ("dynamic_data.json", Config (null, "b").Replace ("promo1b", "promo1a").Replace ("game1b", "game1a"));
		ServePromoImages ("b");
		DynamicAlsoPlay a = AlsoPlay ();
		// Tile one keeps width 1 and the other tiles show 12–16. promo1a.png and promo2b.png are
		// each fetched only once.
		Assert.Equal (new[] { 1, 12, 13, 14, 15, 16 }, Tiles (a).Select (t => t.texture.width));
		Assert.Equal (1, server.Count ("promo1a.png"));
		Assert.Equal (1, server.Count ("promo2b.png"));
	}

	[Fact]
	public void OfflineAlsoPlayKeepsTheDefaultImagesAndATapShowsThePopup ()
	{
		Placeholders.Build<PopupScript> ();
		StandIn.Reachability = NetworkReachability.NotReachable;
		DynamicAlsoPlay a = Placeholders.Build<DynamicAlsoPlay> ();
		// A 7×7 default, so its width tells it apart from any downloaded image.
		a.defaultImage02 = Sprite.Create (new Texture2D (7, 7), new Rect (0, 0, 7, 7), Vector2.zero);
		StandIn.Frames (10);
		Assert.Equal (7, a.alsoPlayImg02.texture.width);
		a.promoClick2 ();
		Assert.Empty (StandIn.OpenedUrls);
		// An offline tap opens no URL and shows the popup's no-connection title instead.
		Assert.Equal ("NO INTERNET CONNECTION", PopupScript.instance.titleText.text);
		Assert.Empty (StandIn.Exceptions);
	}

	// ---- RALVENIXYoYocaching

	[Fact]
	public void YoYoPromosAreCachedAndShownInTurn ()
	{
		Placeholders.Build<DateMaster> ();
		server.Put ("dynamic_data.json", Config ());
		ServePromoImages ("a");
		RALVENIXYoYocaching y = Placeholders.Build<RALVENIXYoYocaching> ();
		StandIn.Frames (10);
		Assert.True (RALVENIXYoYocaching.yoyoLoaded);
		Assert.Equal (2, PlayerPrefs.GetInt ("yoyoCount"));
		// The stored keys count from 0, so index 1 is the second entry: its click URL is
		// yoyogame2, and yoyo_campaign0 holds yoyo1a.
		Assert.Equal (server.Url + "yoyogame2", PlayerPrefs.GetString ("yoyo_click_url1"));
		Assert.Equal ("yoyo1a", PlayerPrefs.GetString ("yoyo_campaign0"));
		// yoyoImg_1 holds the second yoyo image, width 22.
		Assert.Equal (Png (22), File.ReadAllBytes (Application.persistentDataPath + "/yoyoImg_1.yoyo"));
		RawImage shown = Get<RawImage> (y, "yoyoImage");
		y.showYoYo ();
		// Successive calls show 21, 22, then 21 again: the two images in turn, wrapping around.
		Assert.Equal (21, shown.texture.width);
		y.showYoYo ();
		Assert.Equal (22, shown.texture.width);
		y.showYoYo ();
		Assert.Equal (21, shown.texture.width);
		Assert.Empty (StandIn.Exceptions);
	}

	[Fact]
	public void YoYoPromosAreRefetchedOnSceneLoad ()
	{
		server.Put ("dynamic_data.json", Config ());
		ServePromoImages ("a");
		Placeholders.Build<RALVENIXYoYocaching> ();
		StandIn.Frames (10);
		server.Put ("dynamic_data.json", Config (null, "b"));
		ServePromoImages ("b");
		// Loading GameOver must trigger the refetch of the version b data.
		Load ("GameOver");
		StandIn.Frames (10);
		Assert.Equal (server.Url + "yoyo2b.png", PlayerPrefs.GetString ("yoyo_image_url1"));
		// Png(32) is yoyo 2 for version b, written over the old cache file. yoyo2a.png must still
		// have been fetched only once.
		Assert.Equal (Png (32), File.ReadAllBytes (Application.persistentDataPath + "/yoyoImg_1.yoyo"));
		Assert.Equal (1, server.Count ("yoyo2a.png"));
		Assert.Empty (StandIn.Exceptions);
	}
}
