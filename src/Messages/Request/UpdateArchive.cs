/*
 * Request that identifies a task by TaskID and carries no other data; its Name property is
 * overridden to a fixed value.
 */
using System;
using System.Xml.Serialization;
using Messaging.Enum;
namespace Messaging.Messages.Request
{
    public class UpdateArchive : RequestMessage
    {
        public UpdateArchive(Guid pTaskID)
        {
            TaskID = pTaskID; 
        }

        public override MessageName Name
        {
            get
            {
                return MessageName.DetectChanges;
            }
        }
    }
}
