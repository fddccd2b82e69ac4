/*
 * Callback type that delivers a received Message together with the SyncClient it arrived on.
 */
using Messaging.Messages;

namespace Messaging
{
	public delegate void MessageReceived(SyncClient pClient, Message pMessage);
}
