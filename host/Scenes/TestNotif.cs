using UnityEngine;
using static Host.Build;

namespace Host
{
    /// <summary>
    /// Test scene: buttons that schedule local notifications through PushNotifController (its own copy,
    /// for when the scene is opened without the boot; after the boot this second copy destroys itself).
    /// </summary>
    public static class TestNotifScene
    {
        public static void Build()
        {
            Add<PushNotifController>("Push Notif Controller");
            TestNotif test = Add<TestNotif>("Test Notif");
            GameObject canvas = Object("Canvas");
            Button("Notif 60", canvas, test, "SendNotif60", "Notif 60");
            Button("Notif 30", canvas, test, "SendNotif30", "Notif 30");
            Button("Test Post", canvas, test, "TestPost", "Test Post");
        }
    }
}
