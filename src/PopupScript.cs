using UnityEngine;
using UnityEngine.UI;

// The game's message popup, kept with the persistent services; it shows whatever EventManager.PopupEvent reports.
public class PopupScript : MonoBehaviour
{
	public static PopupScript instance;
	public GameObject popupPanel;
	public Text titleText;
	public Text messageText;

	void Awake ()
	{
		if (instance) {
			Destroy (gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad (gameObject);
		EventManager.PopupEvent += ShowPopup;
	}

	void OnDestroy ()
	{
		if (instance == this) {
			EventManager.PopupEvent -= ShowPopup;
			instance = null;
		}
	}

	void ShowPopup (bool show, string title, string message)
	{
		titleText.text = title;
		messageText.text = message;
		popupPanel.SetActive (show);
	}
}
