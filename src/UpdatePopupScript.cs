/*
 * Shows an update popup at start when a newer version number is recorded, and stops after repeated
 * starts. Its buttons close the popup and log the choice, and update now also opens the store
 * page.
 */
using UnityEngine;

public class UpdatePopupScript : MonoBehaviour
{
    public GameObject updatePopupObject;

    // Use this for initialization
    void Start()
    {
        CheckIfUpdated();
    }

    private void CheckIfUpdated()
    {
        if (RALVENIXGameConstants.updatedVersion > RALVENIXGameConstants.currentVersion)
        {
            RALVENIXGameConstants.updateLaterCount++;
            // The counter rises on each start while a newer version exists. The fourth start marks
            // the newer version as current and resets the counter, so the popup shows on three
            // starts.
            if (RALVENIXGameConstants.updateLaterCount > 3)
            {
                RALVENIXGameConstants.currentVersion = RALVENIXGameConstants.updatedVersion;
                RALVENIXGameConstants.updateLaterCount = 0;
			}
			else
            {
                // show pop
                updatePopupObject.SetActive(true);
            }
        }
    }

    public void UpdateLater()
    {
        updatePopupObject.SetActive(false);
        GAHelper.LogEvent("Update Popup", "Later");
    }

    public void UpdateNow()
    {
        updatePopupObject.SetActive(false);
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.drivingacademyindia&referrer=utm_source%3Dupdate_popup");
        GAHelper.LogEvent("Update Popup", "Update Now");
    }
}
