/*
 * Unsubscribe request for workspace changes, identified by workspace name and path. As an
 * UnSubscribeMessage it can be passed to ISyncClient.UnSubscribe.
 */
using System;
using System.Xml.Serialization;

namespace Messaging.Messages.Events.UnSubscribe
{
    public class WorkspaceUpdated : UnSubscribeMessage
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
