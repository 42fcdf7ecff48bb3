/*
 * Exception for a locked sync, with a fixed localized message.
 */
namespace brivaNor.Exceptions
{
	public class SyncLockedException : SyncException
	{
		public SyncLockedException() : base(Utilities.GetResourceString("SyncLocked"))
		{ }
	}
}
