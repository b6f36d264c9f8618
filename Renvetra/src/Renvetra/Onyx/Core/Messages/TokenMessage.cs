using System;

namespace Renvetra.Onyx.Core.Messages
{
    /// <summary>
    /// The token the platform signs for a session; the client keeps it and sends it back with every
    /// authenticated request.
    /// </summary>
    public class TokenMessage
    {
        public TokenData Data { get; set; }
        public string Signature { get; set; }
    }

    public class TokenData
    {
        public string EncryptedDeviceId { get; set; }
        public DateTime ExpiredDt { get; set; }
        public long GameId { get; set; }
        public long UserId { get; set; }
    }
}
