/*
 * Callback type that receives the ISyncClient affected when an authentication context is removed.
 */
namespace Messaging
{
    public delegate void AuthContextRemoved(ISyncClient pClient);
}
