/*
 * An empty manager type that declares no members.
 */
namespace Renvetra.Onyx.Unity {
    public class NotificationManager {
    }
}
