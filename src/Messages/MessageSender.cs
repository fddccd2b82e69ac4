using System.Threading.Tasks;

namespace Messaging.Messages
{
    /// <summary>
    /// Sends one message on one SyncClient. Send registers it as in flight under its ID and
    /// returns the task that SetResponse completes; Notify only writes it.
    /// </summary>
    public class MessageSender : IMessageSender
    {
        private readonly SyncClient _client;

        private readonly Message _message;

        private readonly TaskCompletionSource<ResponseMessage> _response =
            new TaskCompletionSource<ResponseMessage>(TaskCreationOptions.RunContinuationsAsynchronously);

        public MessageSender(SyncClient pClient, Message pMessage)
        {
            _client = pClient;
            _message = pMessage;
        }

        public void SetResponse(ResponseMessage pMessage)
        {
            _response.TrySetResult(pMessage);
        }

        public Task<ResponseMessage> Send()
        {
            _client.InFlight[_message.ID] = this;
            Notify();
            return _response.Task;
        }

        public void Notify()
        {
            _client.Write(_message);
        }

        /// <summary>
        /// Ends the wait for a reply when the connection closes first.
        /// </summary>
        internal void Cancel()
        {
            _response.TrySetCanceled();
        }
    }
}
