namespace Messaging.Enum
{
	/// <summary>
	/// Which side of the sync a location is on.
	/// </summary>
	public enum LocationType : int
	{
		Client = 0,
		Server = 1
	}
}
