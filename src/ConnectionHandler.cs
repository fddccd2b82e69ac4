/*
 * Callback type for connection events; ISyncClient's connected and disconnected events pass the
 * SyncClient concerned.
 */
namespace Messaging
{
    public delegate void ConnectionHandler(SyncClient pClient);
}
