namespace Messaging.Enum
{
	/// <summary>
	/// The name a request reports, which the receiver dispatches on.
	/// </summary>
	public enum MessageName : int
	{
		Auth             = 0,
		ClearEvents      = 1,
		DetectChanges    = 2,
		FullSyncRequired = 3,
		GetNewEvents     = 4,
		GetNode          = 5,
		Ident            = 6,
		Logout           = 7,
		Ping             = 8,
		SyncAllowed      = 9,
		WorkspaceUpdated = 10
	}
}
