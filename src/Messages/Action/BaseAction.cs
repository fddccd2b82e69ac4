/*
 * Abstract base for request handlers. A subclass receives the client, the RequestMessage and an
 * optional BaseTask, then implements Start to build the ResponseMessage.
 */
using System;
using log4net;
using Messaging.Messages.Response;
using Messaging.Tasks;

namespace Messaging.Messages.Action
{
	public abstract class BaseAction : Base
	{
        public abstract ResponseMessage Start();

		protected RequestMessage Request { get; private set; }

		protected SyncClient Client { get; private set; }

		protected BaseTask Task { get; private set; }

		public BaseAction(SyncClient pClient, BaseTask pTask, RequestMessage pRequest)
		{
			Client = pClient;
			this.Request = pRequest;
			Task = pTask;
		}

        /// <summary>
        /// This overload leaves Task null, so subclasses built through it must not read Task.
        /// </summary>
        public BaseAction(SyncClient pClient, RequestMessage pRequest)
        {
            Client = pClient;
            this.Request = pRequest;

        }
	}
}
