/*
 * Abstract base for handlers of an incoming EventMessage. A subclass gets the client and the
 * message from the constructor and does its work in Start, which returns nothing.
 */
using Messaging.Enum;
using Messaging.Messages.Events.Event;
using System;

namespace Messaging.Messages.Action
{
    public abstract class EventAction : Base
    {
        public abstract void Start();

        protected EventMessage Message { get; private set; }

        protected SyncClient Client { get; private set; }
    
        public EventAction(SyncClient pClient, EventMessage pMessage)
        {
            Client = pClient;
            this.Message = pMessage;
        }
        

      
    }
}
