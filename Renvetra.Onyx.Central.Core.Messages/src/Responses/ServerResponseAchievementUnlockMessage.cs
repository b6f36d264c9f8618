/*
 * Server response whose public Unlocked flag carries the unlock outcome, false by default.
 */
using Renvetra.Onyx.Core.Messages.Responses;

namespace Renvetra.Onyx.Central.Core.Messages.Responses
{
    public class ServerResponseAchievementUnlockMessage: ServerResponseMessage
    {
        public bool Unlocked;
    }
}
