using UnityEngine;

public class LocalNotificationManager : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    private void ScheduleNotification()
    {

    }

}
