/*
 * Authenticated message with no fields of its own, so its concatenated content is the base content
 * unchanged.
 */
using Renvetra.Onyx.Core.Messages;

namespace Renvetra.Onyx.Central.Core.Messages
{
    public class GetAchivementMessage : AuthMessage
    {
        public override string GetConcatenatedContent()
        {
            return base.GetConcatenatedContent();
        }

    }
}
