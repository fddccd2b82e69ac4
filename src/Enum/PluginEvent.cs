using System;

namespace Messaging.Enum
{
	/// <summary>
	/// Enumeration für die Plug-Ins
	/// </summary>
	public enum PluginEvent : int
	{
		/// <summary>
		/// Plug-in hooks: initialize, then beforeSend and afterSend around each send.
		/// </summary>
		initialize = 0,
		beforeSend = 1,
		afterSend  = 2
	}
}
