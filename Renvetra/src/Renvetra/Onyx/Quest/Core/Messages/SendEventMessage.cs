/*
 * An authenticated message carrying a batch of quest event entries, each an event id with a
 * progress count.
 */
using System;
using Renvetra.Onyx.Core.Messages;

namespace Renvetra.Onyx.Quest.Core.Messages
{
    public class SendEventMessage : AuthMessage
    {
        public SendEventMessage()
        {
        }

        /// <summary>
        /// Null until a caller assigns an array.
        /// </summary>
        public EventBatchData[] EventBatch {
            get;
            set;
        }

    }

    [Serializable]
    public class EventBatchData
    {
        public string EventId;
        public int EventCountProgress;
    }
}
