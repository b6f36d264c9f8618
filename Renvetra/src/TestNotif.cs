/*
 * Test hooks that schedule push notifications through PushNotifController. One posts an Energy
 * notification after 20 seconds, one posts an H24 notification after 10 seconds, and one calls the
 * controller's own test post.
 */
using System;
using UnityEngine;

public class TestNotif : MonoBehaviour
{
    public void SendNotif60()
    {
        TimeSpan delayTime = new TimeSpan(0, 0, 20);
        PushNotifController.Instance.PostNotif(PushNotifController.NotifType.Energy, delayTime, "Test Title 2", "Delay 60 seconds");
    }

    public void SendNotif30()
    {
        TimeSpan delayTime = new TimeSpan(0, 0, 10);
        PushNotifController.Instance.PostNotif(PushNotifController.NotifType.H24, delayTime, "Test Title", "Delay 30 seconds");
    }

    public void TestPost()
    {
        PushNotifController.Instance.TestPostNotif();
    }

}
