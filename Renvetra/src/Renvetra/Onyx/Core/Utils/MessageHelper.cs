using System.Security.Cryptography;
using System.Text;
using Renvetra.Onyx.Core.Messages;
using Renvetra.Onyx.Unity;

namespace Renvetra.Onyx.Core.Utils
{
    public static class MessageHelper
    {
        /// <summary>
        /// Signs the message in place with its concatenated content salted by the api key, and returns
        /// the same instance.
        /// </summary>
        public static GameMessage WrapMessage(GameMessage msg)
        {
            using (var sha = SHA256.Create())
            {
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(msg.GetConcatenatedContent() + "|" + OnyxManager.Instance._apiKey));
                var sb = new StringBuilder();
                foreach (byte b in hash)
                {
                    sb.Append(b.ToString("x2"));
                }
                msg.Signature = sb.ToString();
            }
            return msg;
        }
    }
}
