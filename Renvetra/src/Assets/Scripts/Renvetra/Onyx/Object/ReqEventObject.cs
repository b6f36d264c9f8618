/*
 * Pairs an event id with the count of that event a quest lists.
 */
using System;

namespace Assets.Scripts.Renvetra.Onyx.Object
{
	[Serializable]
	public class ReqEventObject
	{
		public string		EventId;
		public int EventCount;

		public ReqEventObject()
		{
		}
	}
}
