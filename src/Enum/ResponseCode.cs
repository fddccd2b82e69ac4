namespace Messaging.Enum
{
	/// <summary>
	/// The status of a reply.
	/// </summary>
	public enum ResponseCode : int
	{
		OK           = 0,
		Unauthorized = 1
	}
}
