namespace Renvetra.Onyx.Core
{
    /// <summary>
    /// Settings shared by the SDK modules; the secret is a placeholder until the platform issues one.
    /// </summary>
    public class Config
    {
        public static string SecretKey = "SECRET_KEY_PLACEHOLDER";
    }
}
