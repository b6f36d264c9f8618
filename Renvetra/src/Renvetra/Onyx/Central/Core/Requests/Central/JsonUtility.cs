// The request files import both UnityEngine and the SDK's utils, so their JsonUtility.Decode calls
// resolve to a class in their own namespace. Files that import one of these namespaces beside UnityEngine
// must write UnityEngine.JsonUtility.
namespace Renvetra.Onyx.Central.Core.Requests.Central.Achievement
{
    internal static class JsonUtility
    {
        public static T Decode<T>(string json) where T : class { return Renvetra.Onyx.Core.Utils.JsonUtility.Decode<T>(json); }
    }
}

namespace Renvetra.Onyx.Central.Core.Requests.Central.Login
{
    internal static class JsonUtility
    {
        public static T Decode<T>(string json) where T : class { return Renvetra.Onyx.Core.Utils.JsonUtility.Decode<T>(json); }
    }
}

namespace Renvetra.Onyx.Central.Core.Requests.Central.Market
{
    internal static class JsonUtility
    {
        public static T Decode<T>(string json) where T : class { return Renvetra.Onyx.Core.Utils.JsonUtility.Decode<T>(json); }
    }
}
