/*
 * Puts a random car picture on a garage button and adds a "new car" badge when the game allows it.
 * The picture comes from textures named "1" to "5" in Resources. The button and its parent's
 * button both get a white pressed colour. Start and OnEnable run the same badge logic. The check
 * `SpawnerBlip == null` means each component creates the badge at most once. When ShowNewxCarBlip
 * is false, either call hides any existing badge through HideBlips.
 */
using UnityEngine;
using UnityEngine.UI;

public class GarageButtons : MonoBehaviour
{
	public Sprite[] cars;
	public Image carImage;
	[HideInInspector]
	public GameObject SpawnerBlip;
	Texture2D newCarBlipTexture;

	void Start ()
	{
		// The int overload of Random.Range excludes its upper bound, so this loads one of "1" to
		// "5". Each of these must exist as a Texture2D under a Resources folder.
		carImage.sprite = GetSpriteFromResources (Random.Range (1, 6).ToString ());
		
		var button = this.GetComponent<Button> ();
		// ColorBlock is a struct, so the copy is changed and then assigned back. Editing
		// button.colors in place would have no effect.
		var colorBlock = button.colors;
		colorBlock.pressedColor = Color.white;
		button.colors = colorBlock;
		
		// The parent must have a Button component, and it gets the same white pressed colour.
		var buttonBg = this.transform.parent.GetComponent<Button> ();
		buttonBg.colors = colorBlock;
		
		if (GameConstants.ShowNewxCarBlip && CarAndLevelUnlockManager.instance.GetLatestUnlockedCar() < 31 && SpawnerBlip == null) { 
			SpawnerBlip = new GameObject ("SpawnerBlip");
			SpawnerBlip.AddComponent<RectTransform> ();
			SpawnerBlip.transform.parent = this.transform;
			SpawnerBlip.GetComponent<RectTransform> ().localScale = new Vector2 (0.4125f, 0.4125f);
			SpawnerBlip.AddComponent<RawImage> ();
			LoadNewCarBlipTexture ();
			SpawnerBlip.GetComponent<RawImage> ().texture = newCarBlipTexture;
		} else if (GameConstants.ShowNewxCarBlip == false)
			HideBlips ();
		
	}

	public void HideBlips ()
	{
		if (SpawnerBlip != null) {
			SpawnerBlip.SetActive (false);
		}
	}

	/// <summary>
	/// Unity calls OnEnable before Start when the object is first activated. The badge is therefore
	/// usually created here, and Start's branch then finds SpawnerBlip already set.
	/// </summary>
	public void OnEnable ()
	{
		// Same as in Start: the badge is skipped once GetLatestUnlockedCar reaches 31.
		if (GameConstants.ShowNewxCarBlip && CarAndLevelUnlockManager.instance.GetLatestUnlockedCar() < 31 && SpawnerBlip == null) { 
			SpawnerBlip = new GameObject ("SpawnerBlip");
			SpawnerBlip.AddComponent<RectTransform> ();
			SpawnerBlip.transform.parent = this.transform;
			SpawnerBlip.GetComponent<RectTransform> ().localScale = new Vector2 (0.4125f, 0.4125f);
			SpawnerBlip.AddComponent<RawImage> ();
			LoadNewCarBlipTexture ();
			SpawnerBlip.GetComponent<RawImage> ().texture = newCarBlipTexture;
		} else if (GameConstants.ShowNewxCarBlip == false)
			HideBlips ();
	}

	void LoadNewCarBlipTexture ()
	{
		newCarBlipTexture = Resources.Load ("exclamationMark") as Texture2D;
	}

	/// <summary>
	/// Wraps the whole named texture in a sprite at 100 pixels per unit.
	/// </summary>
	Sprite GetSpriteFromResources (string name)
	{
		Texture2D tex = Resources.Load (name) as Texture2D;
		// Sprite.Create reads the pivot as a 0..1 fraction of the rect: the centre.
		return Sprite.Create (tex, new Rect (0, 0, tex.width, tex.height), new Vector2 (0.5f, 0.5f), 100);
	}

	void Update ()
	{

	}

}
