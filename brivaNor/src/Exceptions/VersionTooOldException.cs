/*
 * Reports a localized version error and keeps the current version and the minimum accepted
 * version. ToString appends both to the message, for example "message: CurrentVersion=1.0,
 * StartingWithVersion=1.2".
 */
using System;

namespace brivaNor.Exceptions
{
	public class VersionTooOldException : SyncException
	{
		public Version CurrentVersion { get; private set; }
		public Version StartingWithVersion { get; private set; }

		public VersionTooOldException(Version currentVersion, Version startingWithVersion) : base(Utilities.GetResourceString("VersionTooOld"))
		{
			CurrentVersion = currentVersion;
			StartingWithVersion = startingWithVersion;
		}

		public override string ToString() => $"{Message}: CurrentVersion={CurrentVersion}, StartingWithVersion={StartingWithVersion}";
	}
}
