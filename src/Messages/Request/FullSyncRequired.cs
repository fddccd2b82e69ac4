/*
 * Request that identifies a task by TaskID and a workspace by name; it does not override Name.
 */
using System;
using Messaging.Enum;
using System.Xml.Serialization;
namespace Messaging.Messages.Request
{
	public class FullSyncRequired : RequestMessage
	{
		public FullSyncRequired(Guid pTaskID, String pWorkspaceName)
		{
			TaskID    = pTaskID;
            WorkspaceName = pWorkspaceName;
		}

        public String WorkspaceName { get; set; }
    }
}
