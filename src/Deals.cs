using UnityEngine;
using UnityEngine.SceneManagement;

// The deals screen: opened over the store (additive) or on its own from the garage.
public class Deals : MonoBehaviour
{
	public static int LastOpenPack;
	public static string CarViewin3D;

	// A deal's car button: that car in 3D (DealsCarView, whose back button reopens the deals).
	public void ViewCarIn3D (string carName)
	{
		CarViewin3D = carName;
		SceneManager.LoadScene ("DealsCarsView");
	}

	public void BackFromDeals ()
	{
		if (SceneManager.GetActiveScene ().name != "Deals") {
			SceneManager.UnloadSceneAsync ("Deals");
		} else if (BaseGarage.DealsFromGarage) {
			RALVENIXGameConstants.gameState = GameStates.GARAGE;
			SceneManager.LoadScene ("Garage");
		} else {
			RALVENIXGameConstants.gameState = GameStates.CHAPTER_SELECT;
			SceneManager.LoadScene ("ChapterSelect");
		}
	}
}
