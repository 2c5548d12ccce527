using UnityEngine;

// A car model: its name, body colours (kept per car), blinker lights and, on police cars, a siren.
public class Cars : MonoBehaviour
{
	public string carName;
	public int currentColor;
	// The four palette colours, then the colour picker's (slot 4).
	public Material[] myMaterials = { new Material ((Shader)null), new Material ((Shader)null), new Material ((Shader)null), new Material ((Shader)null), new Material ((Shader)null) };
	public Renderer[] bodyRenderers = new Renderer[0];
	public GameObject[] leftBlinkerLights = new GameObject[0], rightBlinkerLights = new GameObject[0];
	public AudioSource PoliceSiren;
	bool blinkLit;

	void Start ()
	{
		int saved = PlayerPrefs.GetInt ("CurrentColorOf_" + carName, 0);
		// Slot 4 is the colour picker's; BaseGarage saves its colour under these keys.
		if (saved == 4 && myMaterials.Length > 4 && PlayerPrefs.HasKey ("ColorCodeOf5thMat_red_" + carName))
			myMaterials [4].color = new Color (PlayerPrefs.GetFloat ("ColorCodeOf5thMat_red_" + carName), PlayerPrefs.GetFloat ("ColorCodeOf5thMat_green_" + carName), PlayerPrefs.GetFloat ("ColorCodeOf5thMat_blue_" + carName));
		SwitchColor (saved);
	}

	public void SwitchColor (int colorNo)
	{
		if (colorNo < 0 || colorNo >= myMaterials.Length)
			return;
		currentColor = colorNo;
		foreach (Renderer r in bodyRenderers)
			r.material = myMaterials [colorNo];
		PlayerPrefs.SetInt ("CurrentColorOf_" + carName, colorNo);
	}

	// Flashes the lights of the side(s) the car's VehicleControl has switched on.
	public void StartBlinker ()
	{
		CancelInvoke ("Blink");
		blinkLit = false;
		InvokeRepeating ("Blink", 0f, 0.5f);
	}

	public void StopBlinker ()
	{
		CancelInvoke ("Blink");
		blinkLit = false;
		SetLights (leftBlinkerLights, false);
		SetLights (rightBlinkerLights, false);
	}

	void Blink ()
	{
		VehicleControl v = GetComponent<VehicleControl> ();
		blinkLit = !blinkLit;
		SetLights (leftBlinkerLights, blinkLit && v != null && v.isLeftBlinkerOn);
		SetLights (rightBlinkerLights, blinkLit && v != null && v.isRightBlinkerOn);
	}

	static void SetLights (GameObject[] lights, bool on)
	{
		foreach (GameObject l in lights)
			l.SetActive (on);
	}
}
