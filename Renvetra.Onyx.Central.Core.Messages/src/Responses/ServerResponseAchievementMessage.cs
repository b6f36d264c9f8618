/*
 * Server response carrying achievement data as either one SingleData item or a MultiData sequence,
 * both as public fields.
 */
using System.Collections.Generic;
using Renvetra.Onyx.Core.Messages.Responses;

namespace Renvetra.Onyx.Central.Core.Messages.Responses
{
    public class ServerResponseAchievementMessage: ServerResponseMessage
    {
        public AchievementData SingleData;
        public IEnumerable<AchievementData> MultiData;
    }
}
