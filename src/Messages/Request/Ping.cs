/*
 * Request with no payload of its own beyond what RequestMessage defines.
 */
using System.Xml.Serialization;

namespace Messaging.Messages.Request
{
    public class Ping : RequestMessage
    {
        public Ping()
        {

        }
    }
}
