/*
 * Abstract base for handlers of a NotificationMessage. It matches the request handler base, except
 * that Start returns nothing instead of a response. Client and Message are set by both
 * constructors, while the BaseTask is optional.
 */
using Messaging.Enum;
using Messaging.Messages;
using Messaging.Messages.Events.Event;
using Messaging.Tasks;
using System;

namespace Messaging.Messages.Action
{
    public abstract class NotificationAction : Base
    {
        public abstract void Start();

        protected NotificationMessage Message { get; private set; }

        protected SyncClient Client { get; private set; }

        protected BaseTask Task { get; private set; }


        public NotificationAction(SyncClient pClient, BaseTask pTask, NotificationMessage pMessage)
        {
            Client = pClient;
            this.Message = pMessage;
            Task = pTask;
        }

        /// <summary>
        /// This overload leaves Task null, so subclasses created through it should not read Task.
        /// </summary>
        public NotificationAction(SyncClient pClient, NotificationMessage pMessage)
        {
            Client = pClient;
            this.Message = pMessage;
        }
    }
}
