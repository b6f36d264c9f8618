namespace Renvetra.Onyx.Core.Messages
{
    /// <summary>
    /// Base of every request. Subclasses append their fields to the signed content as "|" + field.
    /// </summary>
    public class GameMessage
    {
        public long GameId { get; set; }
        public string Signature { get; set; }

        public virtual string GetConcatenatedContent()
        {
            return GameId.ToString();
        }
    }
}
