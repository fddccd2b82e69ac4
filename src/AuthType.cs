namespace Messaging
{
    /// <summary>
	/// Enumeration for the authentication types
	/// </summary>
	public enum AuthType : int
	{
		/// <summary>
		/// Client (0) is the default, including for the parameterless Auth constructor.
		/// </summary>
		Client             = 0,
		Server             = 1,
        ServerNotification = 2
    }
}
