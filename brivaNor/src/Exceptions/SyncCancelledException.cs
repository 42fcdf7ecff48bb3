/*
 * Exception raised when a sync run is cancelled, with a localized message.
 */
namespace brivaNor.Exceptions
{
	public class SyncCancelledException : SyncException
	{
		public SyncCancelledException() : base(Utilities.GetResourceString("SyncCancelled"))
		{ }
	}
}
