/*
 * Exception for when no sync is available, with a localized message.
 */
namespace brivaNor.Exceptions
{
	public class SyncNotAvailableException : SyncException
	{
		public SyncNotAvailableException() : base(Utilities.GetResourceString("SyncNotAvailable"))
		{ }
	}
}
