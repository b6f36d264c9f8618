using System;

namespace Renvetra.Onyx.Central.Core.Messages.Responses
{
    public class SessionData
    {
        public string SessionId { get; set; }
        public long UserId { get; set; }
        public DateTime ExpiredDt { get; set; }
    }
}
