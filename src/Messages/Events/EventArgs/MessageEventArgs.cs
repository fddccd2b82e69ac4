/*
 * Event argument that carries one key string, set by the constructor and exposed through Key.
 */
using System;

namespace Messaging.Messages.Events.EventArgs
{
    public class MessageEventArgs
    {
        /// <summary>
        /// Backing field for Key. The property does no checks, so a null key is stored as given.
        /// </summary>
        private string _strKey;

        /// <summary>
        /// fachlicher Schlüssel
        /// </summary>
        public String Key
        {
            get
            {
                return _strKey;
            }
            set
            {
                _strKey = value;
            }
        }

        public MessageEventArgs(String pKey)
        {
            this.Key = pKey;
        }
    }
}
