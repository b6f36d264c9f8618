using Newtonsoft.Json;

namespace Renvetra.Onyx.Core.Utils
{
    public static class JsonUtility
    {
        /// <summary>
        /// Returns null instead of throwing when the text is not a valid response.
        /// </summary>
        public static T Decode<T>(string json) where T : class
        {
            try
            {
                return JsonConvert.DeserializeObject<T>(json);
            }
            catch (JsonException)
            {
                return null;
            }
        }
    }
}
