/*
 * Event argument for workspace changes. It adds a WorkspaceName property to the keyed base
 * arguments.
 */
using System;
namespace Messaging.Messages.Events.EventArgs
{
    public class WorkspaceUpdatedArgs : MessageEventArgs
    {
        private string _strWorkspaceName;

        /// <summary>
        /// Project
        /// </summary>
        public String WorkspaceName
        {
            get
            {
                return _strWorkspaceName;
            }
            set
            {
                _strWorkspaceName = value;
            }
        }


        /// <summary>
        /// The workspace name passed in is handed to the base constructor and becomes Key.
        /// </summary>
        public WorkspaceUpdatedArgs(String pWorkspaceName):base(pWorkspaceName)
        {
        }




    }
}
