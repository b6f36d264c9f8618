/*
 * A server response reporting quest progress. For each quest it gives every required event's
 * needed and reached counts, whether the quest is complete, and its reward string.
 */
using System.Collections.Generic;
using Renvetra.Onyx.Core.Messages.Responses;

namespace Renvetra.Onyx.Quest.Core.Responses
{
    public class QuestProgressResponse : ServerResponseMessage
    {
        public List<QuestProgressData> QuestProgress;
    }

    public class QuestProgressData{
        public QuestProgressData()
        {
        }

        public string QuestId {
            get;
            set;
        }

        /// <summary>
        /// This shares its name with the response's QuestProgress field but holds one quest's
        /// per-event counts. For example, EventNeed 5 with EventProgress 3 for a single event id.
        /// </summary>
        public List<EventCountProgress> QuestProgress {
            get;
            set;
        }

        public bool IsComplete {
            get;
            set;
        }

        public string Reward {
            get;
            set;
        }
    }

    public class EventCountProgress
    {
        public EventCountProgress ()
        {
        }

        public string EventId {
            get;
            set;
        }

        public int EventNeed {
            get;
            set;
        }

        public int EventProgress {
            get;
            set;
        }
    }
}
