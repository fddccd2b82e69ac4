using System;
using System.Xml.Serialization;

namespace Messaging.Messages.Events.Event
{
    /// <summary>
    /// Event sent to subscribers when a workspace changes under Path.
    /// </summary>
    public class WorkspaceUpdated : EventMessage
    {
        public String WorkspaceName { get; set; }
        public String Path { get; set; }

        /// <summary>
        /// ID of the client that notified the change. 
        /// </summary>
        public String LocationID { get; set; }

        /// <summary>
        /// LocationID lets receivers spot changes that came from themselves.
        /// </summary>
        public WorkspaceUpdated(String pWorkspaceName, String pPath, String pLocationID)
            :base()
        {
            WorkspaceName = pWorkspaceName;
            Path = pPath;
            LocationID = pLocationID;
        }
    }
}
