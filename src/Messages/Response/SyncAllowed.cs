/*
 * Response to a sync-permission query. The request ID and ResponseCode go to the base class, while
 * Allowed and Reason, both DataMembers, give the decision and its explanation.
 */
using System;
using Messaging.Enum;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Messaging.Messages.Response
{
	public class SyncAllowed : ResponseMessage
	{
		public SyncAllowed(Guid pID, ResponseCode pStatus, bool pSyncAllowed, String pReason):base(pID, pStatus)
		{
			this.Allowed   = pSyncAllowed;
			this.Reason = pReason;
		}

        [DataMember]
        public bool Allowed { get; set; }

        [DataMember]
        public String Reason { get; set; }
    }
}
