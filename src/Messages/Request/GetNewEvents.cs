/*
 * Request tied to a task by TaskID; its Name reports MessageName.GetNewEvents, and it carries no
 * other data.
 */
using System;
using System.Xml.Serialization;
using Messaging.Enum;

namespace Messaging.Messages.Request
{
	public class GetNewEvents : RequestMessage
	{
        public GetNewEvents(Guid pTaskID)
		{
			TaskID    = pTaskID;
		}

		public override MessageName Name
		{
			get
			{
				return MessageName.GetNewEvents;
			}
		}
	}
}
