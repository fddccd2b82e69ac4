/*
 * Request for the nodes under a relative path within a task, identified by TaskID. RelativePath is
 * marked DataMember for data contract serialization.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Messaging.Enum;

namespace Messaging.Messages.Request
{
	public class GetNodes : RequestMessage
	{
		public GetNodes(Guid pTaskID, String pRelativePath)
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
