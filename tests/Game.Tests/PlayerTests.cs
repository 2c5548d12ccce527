using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PlayerTests : GameTest
{
	[Fact]
	public void StartReachesThePrivacyPopup ()
	{
		StandIn.Reachability = NetworkReachability.NotReachable;
		Program.Install ();
		SceneManager.LoadScene (0);
		StandIn.Step ();
		Assert.Equal ("Intro", ActiveScene);
		Intro intro = Object.FindObjectOfType<Intro> ();
		intro.RALVENIXPermisssionPopup.SetActive (false);
		StandIn.Run (5);
		Assert.True (intro.RALVENIXPermisssionPopup.activeSelf);
		Assert.NotNull (Object.FindObjectOfType<PopupScript> ());
	}
}
