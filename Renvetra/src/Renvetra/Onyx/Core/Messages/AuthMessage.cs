namespace Renvetra.Onyx.Core.Messages
{
    /// <summary>
    /// A request made on behalf of a signed-in user.
    /// </summary>
    public class AuthMessage : GameMessage
    {
        public long UserId { get; set; }
        public string ApiKey { get; set; }
        public string SessionId { get; set; }
        public string Token { get; set; }

        public override string GetConcatenatedContent()
        {
            return base.GetConcatenatedContent() + "|" + UserId + "|" + SessionId + "|" + Token;
        }
    }
}
