using UnityEngine;
using UnityEngine.SceneManagement;

// The deals screen: opened over the store (additive) or on its own from the garage.
public class Deals : MonoBehaviour
{
	public static int LastOpenPack;
	public static string CarViewin3D;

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
