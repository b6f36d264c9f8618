/*
 * A server response carrying the active quests. Each QuestData holds an id, a description, an icon
 * URL, the events it requires with their counts, a reward string, a hidden flag and an end date.
 */
using System;
using System.Collections.Generic;
using Renvetra.Onyx.Core.Messages.Responses;

namespace Renvetra.Onyx.Quest.Core.Responses
{
    public class GetQuestResponses : ServerResponseMessage
    {
        /// <summary>
        /// This is a public field rather than a property, and it stays null unless the response
        /// fills it.
        /// </summary>
        public List<QuestData> ActiveQuests;
    }

    public class QuestData
    {
        public QuestData()
        {
        }

        public string QuestId {
            get;
            set;
        }

        public string Desc {
            get;
            set;
        }

        public string IconUrl {
            get;
            set;
        }

        public List<ReqEvent> RequiredEvents {
            get;
            set;
        }

        public string Reward {
            get;
            set;
        }

        public bool IsHidden {
            get;
            set;
        }


        public DateTime EndDate {
            get;
            set;
        }
    }

    public class ReqEvent
    {
        public ReqEvent()
        {
        }

        public string EventId {
            get;
            set;
        }

        public int EventCount {
            get;
            set;
        }

    }
}
