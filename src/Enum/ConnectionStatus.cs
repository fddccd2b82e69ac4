namespace Messaging.Enum
{
	/// <summary>
	/// Enumeration für den Verbindungsstatus
	/// </summary>
	public enum ConnectionStatus : int
	{
		/// <summary>
		/// The values start at 1, so an uninitialised value (0) matches none of them.
		/// </summary>
		Connected    = 1,
		Connecting   = 2,
		Disconnected = 3
	}
}
