using log4net;

namespace Messaging.Messages.Action
{
	/// <summary>
	/// Common base of the actions: gives each a logger for its own type.
	/// </summary>
	public abstract class Base
	{
		protected ILog Log { get; private set; }

		protected Base()
		{
			Log = LogManager.GetLogger(GetType());
		}
	}
}
