/*
 * Subscription request for workspace changes, identified by workspace name and path. As a
 * SubscribeMessage it can be passed to ISyncClient.Subscribe.
 */
using System;
using System.Xml.Serialization;

namespace Messaging.Messages.Events.Subscribe
{
    public class WorkspaceUpdated : SubscribeMessage
    {
        public String WorkspaceName { get; set; }
        public String Path { get; set; }

        public WorkspaceUpdated(String pWorkspaceName, String pPath)
        {
            WorkspaceName = pWorkspaceName;
            Path = pPath;
        }
    }
}
