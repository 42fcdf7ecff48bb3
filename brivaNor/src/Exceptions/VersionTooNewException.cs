/*
 * Reports a localized version error and keeps both versions involved. ToString appends them to the
 * message, for example "message: CurrentVersion=2.0, BelowVersion=1.5".
 */
using System;

namespace brivaNor.Exceptions
{
	public class VersionTooNewException : SyncException
	{
		public Version CurrentVersion { get; private set; }
		public Version BelowVersion { get; private set; }

		public VersionTooNewException(Version currentVersion, Version belowVersion) : base(Utilities.GetResourceString("VersionTooNew"))
		{
			CurrentVersion = currentVersion;
			BelowVersion = belowVersion;
		}

		public override string ToString() => $"{Message}: CurrentVersion={CurrentVersion}, BelowVersion={BelowVersion}";
	}
}
