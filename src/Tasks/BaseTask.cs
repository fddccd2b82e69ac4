namespace Messaging.Tasks
{
    /// <summary>
    /// Base of the tasks that actions run within; the actions only hold it.
    /// </summary>
    public abstract class BaseTask
    {
    }
}
