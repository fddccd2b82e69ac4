/*
 * Response to a full-sync query. The request ID and ResponseCode go to the base class, while
 * Required and Reason, both DataMembers, say whether a full sync is needed and why.
 */
using System;
using Messaging.Enum;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Messaging.Messages.Response
{
	public class FullSyncRequired : ResponseMessage
	{
        public FullSyncRequired(Guid pID, ResponseCode pStatus, bool pFullSyncRequired, String pReason) : base(pID, pStatus)
		{
			Required   = pFullSyncRequired;
			this.Reason = pReason;
		}

        [DataMember]
        public bool Required { get; set; }

        [DataMember]
        public String Reason { get; set; }
    }
}
