using System;
using System.Security.Cryptography;

using Alphaleonis.Win32.Filesystem;

using talraNex.Helpers;

using Microsoft.Identity.Client;

namespace talraNex
{
	/// <summary>
	/// Helper class to store the token between invocations
	/// </summary>
	public class TokenCacheWrapper : IDisposable
	{
		/// <summary>
		/// Lock to serialize the access to the token cache file
		/// </summary>
		private readonly object FileLock = new object();

		/// <summary>
		/// Path of the token cache (local to this computer)
		/// </summary>
		private readonly string cacheFilePath;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="tokenCache">MSAL's token cache</param>
		/// <param name="cacheFilePath">Token cache</param>
		public TokenCacheWrapper(ITokenCache tokenCache, string cacheFilePath)
		{
			// The file is written only by this class, through the notifications registered below.
			this.cacheFilePath = cacheFilePath;
			// Subscribe before / after access (serialize / deserialize)
			tokenCache.SetBeforeAccess(BeforeAccessNotification);
			// MSAL calls these around every cache access, so the file is read before each use and
			// written after changes.
			tokenCache.SetAfterAccess(AfterAccessNotification);
		}

		/// <summary>
		/// Load the token cache from the encrypted file
		/// </summary>
		/// <param name="args"></param>
		public void BeforeAccessNotification(TokenCacheNotificationArgs args)
		{
			lock (FileLock)
			{
				// A missing file is normal on first use and leaves the cache empty.
				var fileInfo = new FileInfo(cacheFilePath);
				if (fileInfo.Exists)
				{
					if (fileInfo.Length > 0)
					{
						try
						{
							// Encryption is tied to the current Windows user, so another user or
							// machine cannot read the file and the error is only logged.
							args.TokenCache.DeserializeMsalV3(ProtectedData.Unprotect(File.ReadAllBytes(cacheFilePath), null, DataProtectionScope.CurrentUser));
						}
						catch (Exception exception)
						{
							// A broken cache is not fatal; the user signs in again and the next
							// write replaces the file.
							LogHelpers.Log($"Error reading token cache '{cacheFilePath}'.", exception);
						}
					}
					else
					{
						LogHelpers.Log("Token cache '" + cacheFilePath + "' empty.");
					}
				}
			}
		}

		/// <summary>
		/// Save the token cache to the encrypted file when it has changed
		/// </summary>
		/// <param name="args"></param>
		public void AfterAccessNotification(TokenCacheNotificationArgs args)
		{
			// Writing only on change avoids rewriting the file on every token read.
			if (args.HasStateChanged)
			{
				// The same lock as the read keeps a read from seeing a half-written file within
				// this instance.
				lock (FileLock)
				{
					try
					{
						File.WriteAllBytes(cacheFilePath, ProtectedData.Protect(args.TokenCache.SerializeMsalV3(), null, DataProtectionScope.CurrentUser));
					}
					catch (Exception exception)
					{
						LogHelpers.Log($"Error writing token cache '{cacheFilePath}'.", exception);
					}
				}
			}
		}

		/// <summary>
		/// Dispose instance of this class
		/// </summary>
		public void Dispose()
		{
		}
	}
}
