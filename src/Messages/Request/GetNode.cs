/*
 * Request for the node at a relative path within a task, identified by TaskID. RelativePath is
 * marked DataMember, and Name reports MessageName.GetNode.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Messaging.Enum;

namespace Messaging.Messages.Request
{
	public class GetNode : RequestMessage
	{
		public GetNode(Guid pTaskID, String pRelativePath)
		{
			TaskID    = pTaskID;
			RelativePath = pRelativePath;
		}

        [DataMember]
        public String RelativePath { get; set; }

		public override MessageName Name
		{
			get
			{
				return MessageName.GetNode;
			}
		}
	}
}
