/*
 * Runs the 3D preview screen for the car chosen in Deals.CarViewin3D. Start hides the banner ad
 * and starts a coroutine. The coroutine copies the dynamic car list, sorts it by garage slot and
 * finds the chosen car's index. After one frame it fills the health bars, speed text and colour
 * buttons, then spawns the car's prefab under the orbit camera's base. Update eases the camera
 * toward a framing that depends on the vehicle type. The colour handlers record the chosen paint
 * under "TempCurrentColorOf_" plus the car name and apply it through the spawned Cars component.
 * Slot 4 is a purchasable free colour that is driven by a hue slider.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DealsCarView : MonoBehaviour
{		
	[HideInInspector]
	public GameObject CurrentVisibleCar;
	public Transform carSpawnPoint;
	/// <summary>
	/// Garage-ordered copy of CarDynamicData's cars; CarNumbertobeViewed indexes into it.
	/// </summary>
	public List<_DynamicCarProperties> LocalGarageOrderView =new List<_DynamicCarProperties>();
	
	public Text CarSpeed;
	public Text CarHealth;
	
	public GameObject ColorButtonParent, ColorSliderPurchase;
	public Button ColorButton_1, ColorButton_2, ColorButton_3, ColorButton_4, ColorSliderButton;
	public Color ColorFromSlider;
	public Color DemoColorFromSlider;
	public Slider DemoSlider;
	
	public GameObject [] healthBars, speedBars;
	public Sprite barON, barOFF;
		
	public int CarNumbertobeViewed;
	public vehicleType currentVehicleType;
	
	public static DealsCarView _inst;

	void Awake()
	{
		if(_inst == null)
		{
			_inst = this;
		}
		// Resets the time scale so that Time.deltaTime, and with it the camera easing in Update,
		// runs even if the previous scene had paused time.
		Time.timeScale = 1;
	}
	
	public void Start ()
	{
		RALVENIXAdHelper.ToggleBanner(false);
		StartCoroutine (_PreInitializing ());
	}
	
	IEnumerator _PreInitializing() {
		for(int i=0;i<CarDynamicData.carDynamicData.DynamicCars.Length;i++){
			LocalGarageOrderView.Add (CarDynamicData.carDynamicData.DynamicCars[i]);
		}
		// Sorting puts the list in garage order by _CarNumbInGarage, so the index found below
		// matches that order. If no name matches, CarNumbertobeViewed keeps its previous value.
		LocalGarageOrderView = LocalGarageOrderView.OrderBy (x => x._CarNumbInGarage).ToList ();
		for (int i = 0; i < LocalGarageOrderView.Count; i++) {
			if (LocalGarageOrderView [i]._CarName == Deals.CarViewin3D) {
				CarNumbertobeViewed = i;
				break;
			}
		}
		// Init and the spawn wait until the end of the frame.
		yield return new WaitForEndOfFrame ();
		Init();
		Destroy (CurrentVisibleCar);
		// Only the spawn height is forced to 1.5; x and z keep their scene values.
		carSpawnPoint.position = new Vector3 (carSpawnPoint.position.x, 1.5f, carSpawnPoint.position.z);
		CurrentVisibleCar = Instantiate (Resources.Load ("CarsPrefab/" + Deals.CarViewin3D), carSpawnPoint.position, carSpawnPoint.rotation) as GameObject;
		// Parenting the car under garageBaseObject makes the car part of what the orbit camera
		// turns around.
		CurrentVisibleCar.transform.parent = Camera.main.GetComponent<MouseOrbitImproved> ().garageBaseObject;
		// Only these three names change the vehicle type; every other prefab is framed as a car.
		currentVehicleType = vehicleType.car;
		if(Deals.CarViewin3D == "Topsy_Turvy_Bus" || Deals.CarViewin3D == "Monster_Bus")
			currentVehicleType = vehicleType.bus;
		else if(Deals.CarViewin3D == "Minibird_Bus")
			currentVehicleType = vehicleType.miniBus;
	}

	void Init()
	{
		// Six health pips: pip i is lit when i is below _Health. For example, a health of 4 lights
		// pips 0 to 3 and dims pips 4 and 5.
		for (int i = 0; i < 6; i++)
		{
			
			if (i < LocalGarageOrderView [CarNumbertobeViewed]._Health)
			{
				healthBars [i].GetComponent<Image> ().sprite = barON;
			} else
			{
				healthBars [i].GetComponent<Image> ().sprite = barOFF;
			}
		}
		
		CarSpeed.text=LocalGarageOrderView[CarNumbertobeViewed]._Speed.ToString()+"mph";
		ColorButton_1.GetComponent<Image>().color = LocalGarageOrderView[CarNumbertobeViewed]._PalleteColor_1;
		ColorButton_2.GetComponent<Image>().color = LocalGarageOrderView[CarNumbertobeViewed]._PalleteColor_2;
		ColorButton_3.GetComponent<Image>().color = LocalGarageOrderView[CarNumbertobeViewed]._PalleteColor_3;
		ColorButton_4.GetComponent<Image>().color = LocalGarageOrderView[CarNumbertobeViewed]._PalleteColor_4;

		// Buses hide the four preset colour slots and move the slider button into the freed space
		// at x = -54; other vehicles put it back at x = 100.
		if(Deals.CarViewin3D == "Topsy_Turvy_Bus" || Deals.CarViewin3D == "Minibird_Bus" || Deals.CarViewin3D == "Monster_Bus")
		{
			ColorButton_1.transform.parent.gameObject.SetActive(false);
			ColorButton_2.transform.parent.gameObject.SetActive(false);
			ColorButton_3.transform.parent.gameObject.SetActive(false);
			ColorButton_4.transform.parent.gameObject.SetActive(false);

			ColorSliderButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(-54f,-125f);
			ColorSliderButton.gameObject.SetActive (true);
		}
		else
		{
			ColorButtonParent.SetActive(true);
			ColorButton_1.transform.parent.gameObject.SetActive(true);
			ColorButton_2.transform.parent.gameObject.SetActive(true);
			ColorButton_3.transform.parent.gameObject.SetActive(true);
			ColorButton_4.transform.parent.gameObject.SetActive(true);
			ColorSliderButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(100f,-125f);
			ColorSliderButton.gameObject.SetActive (true);
			ColorSliderPurchase.SetActive(false);
		}
	}

	void Update()
	{
		if(currentVehicleType == vehicleType.bus)
		{
			// Lerp with a factor of Time.deltaTime closes a fraction of the remaining gap each
			// frame, about 1/60 at 60 fps, so the camera glides in and slows near the target.
			// Positions are local to the camera's parent.
			Camera.main.transform.localPosition = Vector3.Lerp(Camera.main.transform.localPosition, new Vector3(-1.6f,0f,-10.7f), 1f * Time.deltaTime);
		}
		else if(currentVehicleType == vehicleType.miniBus)
		{
			Camera.main.transform.localPosition = Vector3.Lerp(Camera.main.transform.localPosition, new Vector3(-0.8f,-1.4f,-11.5f), 1f * Time.deltaTime);
		}
		else
		{
			Camera.main.transform.localPosition = Vector3.Lerp(Camera.main.transform.localPosition, new Vector3(-0.43f,-2.06f,-11.95f), 1f * Time.deltaTime);
		}
	}
	
	public void CloseSliderPurchaseButton ()
	{
		ColorButtonParent.SetActive (true);
		ColorSliderPurchase.SetActive (false);
		// PlayerPrefs.GetInt returns 0 for a car with no saved colour, so closing the purchase
		// panel then shows colour slot 0.
		int savedColor = PlayerPrefs.GetInt("TempCurrentColorOf_" + LocalGarageOrderView [CarNumbertobeViewed]._CarName);
		Debug.Log("Color code : " + savedColor);
		FindObjectOfType<Cars>().SwitchColor(savedColor);
	}

	public void Demo_ColorSliderValueChange()
	{
		// Maps the slider's range of 0 to 5 onto a colour ramp: red to green, green to blue, blue
		// back to red, red fading to black, then grey rising to white. For example, 0.25 gives r
		// 0.75 and g 0.25, and 2.5 gives b 0.5 and r 0.5. Alpha is never changed, and negative
		// values match no branch.
		if (DemoSlider.value >= 0 && DemoSlider.value <= 1)
		{
			float newColorFactor = 1.0f - DemoSlider.value;
			DemoColorFromSlider.r = newColorFactor;
			DemoColorFromSlider.g = DemoSlider.value;
			DemoColorFromSlider.b = 0;
			Demo_SliderColorApplication (DemoColorFromSlider);
		} else if (DemoSlider.value > 1 && DemoSlider.value <= 2)
		{
			float newColorFactor = (DemoSlider.value - 1) / (2.0f - 1);
			DemoColorFromSlider.g = 1.0f - newColorFactor;
			DemoColorFromSlider.b = newColorFactor;
			DemoColorFromSlider.r = 0.0f;
			Demo_SliderColorApplication (DemoColorFromSlider);
		} else if (DemoSlider.value > 2 && DemoSlider.value <= 3)
		{
			float newColorFactor = (DemoSlider.value - 2) / (3.0f - 2);
			DemoColorFromSlider.g = 0.0f;
			DemoColorFromSlider.b = 1.0f - newColorFactor;
			DemoColorFromSlider.r = newColorFactor;
			Demo_SliderColorApplication (DemoColorFromSlider);
		} else if (DemoSlider.value > 3 && DemoSlider.value <= 4)
		{
			float newColorFactor = (DemoSlider.value - 3) / (4.0f - 3);
			DemoColorFromSlider.g = 0.0f;
			DemoColorFromSlider.b = 0.0f;
			DemoColorFromSlider.r = 1.0f - newColorFactor;
			Demo_SliderColorApplication (DemoColorFromSlider);
		} else if (DemoSlider.value > 4)
		{
			float newColorFactor = (DemoSlider.value - 4) / (5.0f - 4);
			DemoColorFromSlider.g = newColorFactor;
			DemoColorFromSlider.b = newColorFactor;
			DemoColorFromSlider.r = newColorFactor;
			Demo_SliderColorApplication (DemoColorFromSlider);
		}
	}
		
	public void ColorButton_MultipleColor_func(int MatNo)
	{
		// Slot 4 is the slider colour. If the colour picker is not bought, the purchase panel
		// opens instead. If it is bought, slot 4 is only recorded, because the slider itself
		// repaints the car.
		if (MatNo != 4)
		{
			FindObjectOfType<Cars>().SwitchColor(MatNo);
			PlayerPrefs.SetInt("TempCurrentColorOf_" + LocalGarageOrderView [CarNumbertobeViewed]._CarName, MatNo);
			PlayerPrefs.Save();
		} else if (!RALVENIXGameConstants.IsColorPickerPurchased)
		{
			ColorButtonParent.SetActive(false);
			ColorSliderPurchase.SetActive(true);
		} else
		{
			PlayerPrefs.SetInt("TempCurrentColorOf_" + LocalGarageOrderView [CarNumbertobeViewed]._CarName, MatNo);
			PlayerPrefs.Save();
		}
	}

	public void CloseSlider()
	{
		ColorButtonParent.SetActive(true);
	}
	
	public void Demo_SliderColorApplication(Color DemoSliderVal)
	{
		// The argument is replaced by the field, so the colour applied is always
		// DemoColorFromSlider. Material 4 is tinted before switching to it, so the car shows the
		// new hue at once.
		DemoSliderVal = DemoColorFromSlider;
		if(FindObjectOfType<Cars>() != null)
		{
			FindObjectOfType<Cars>().myMaterials[4].color = DemoSliderVal;
			FindObjectOfType<Cars>().SwitchColor(4);
		}
	}

	public void BackToDeals()
	{
		SceneManager.LoadScene("Deals");
	}

	/// <summary>
	/// Selects the camera framing in Update; buses and the minibus sit at different offsets from
	/// cars.
	/// </summary>
	public enum vehicleType {
		car,
		bus,
		miniBus
	};

}
