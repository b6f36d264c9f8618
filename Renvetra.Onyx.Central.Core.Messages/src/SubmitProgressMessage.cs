/*
 * Authenticated message reporting progress for an achievement id. Its content appends
 * AchievementId and then Progress, each after a pipe.
 */
using Renvetra.Onyx.Core.Messages;

namespace Renvetra.Onyx.Central.Core.Messages
{   
    public class SubmitProgressMessage : AuthMessage
    {
        public int AchievementId { get; set; }
        public long Progress { get; set; }

        public override string GetConcatenatedContent()
        {
            return base.GetConcatenatedContent()+"|"+AchievementId + "|" + Progress;
        }
    }
}
