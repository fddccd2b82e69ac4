using System;
using Messaging.Enum;

namespace Messaging.Messages
{
    /// <summary>
    /// Reply to a request: it carries the request's ID and a status. A plain one answers the
    /// requests that have no response class.
    /// </summary>
    public class ResponseMessage : Message
    {
        public ResponseMessage(Guid pID, ResponseCode pStatus)
        {
            ID = pID;
            Type = MessageType.Response;
            Status = pStatus;
        }

        public ResponseCode Status { get; set; }
    }
}
