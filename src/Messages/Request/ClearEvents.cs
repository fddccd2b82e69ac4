/*
 * Request tied to a task by TaskID; its Name reports MessageName.ClearEvents.
 */
using System;
using System.Xml.Serialization;
using Messaging.Enum;

namespace Messaging.Messages.Request
{
	public class ClearEvents : RequestMessage
	{
		public ClearEvents(Guid pTaskID)
		{
			TaskID   = pTaskID;
		}

		public override MessageName Name
		{
			get
			{
				return MessageName.ClearEvents;
			}
		}
	}
}
