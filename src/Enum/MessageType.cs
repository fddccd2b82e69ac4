namespace Messaging.Enum
{
	/// <summary>
	/// The kind of a message, which decides how the receiver handles it.
	/// </summary>
	public enum MessageType : int
	{
		Request      = 0,
		Response     = 1,
		Notification = 2,
		Event        = 3,
		Subscribe    = 4,
		UnSubscribe  = 5
	}
}
