/*
 * Sender contract that pairs Send, whose task yields a ResponseMessage, with SetResponse and
 * Notify.
 */
using System.Threading.Tasks;

namespace Messaging.Messages
{
    public interface IMessageSender
    {
        void SetResponse(ResponseMessage pMessage);

        Task<ResponseMessage> Send();

        void Notify();
    }
}
