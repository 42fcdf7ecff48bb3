/*
 * Reads sync configuration from the application's Settings store, parsing each value into a typed
 * value with a default; every property access reads again, with no caching.
 */
using telteZo.Core;
using telteZo.Helpers;
using System;
using System.Xml;

namespace telteZo.Sync
{
    public static class SyncSettings
    {
        public static int Interval => Read("syncInterval", 14400);
        /// <summary>
        /// The default of 0 is not a valid mode, so SyncManager.Client throws until a mode is set.
        /// </summary>
        public static int Mode => Read("sync", 0);
        public static XmlElement Provider => Settings.Read("syncProvider");
        public static string User => Read("syncUser", "");
        /// <summary>
        /// Stored encrypted and decrypted on every read.
        /// </summary>
        public static string Password => EncryptionHelpers.Decrypt(Read("syncPassword", ""), null);
        public static bool UseNTLM => Read("syncUseNTLM", false);
        /// <summary>
        /// Expands environment variables in the stored address, such as %USERPROFILE%\sync;
        /// AddressRaw returns the text as stored.
        /// </summary>
        public static string Address => Environment.ExpandEnvironmentVariables(AddressRaw);
        public static string AddressRaw => Read("syncAddress", "");
        public static int AdminModeTimeout => Read("syncAdminModeTimeout", 3600);

        /// <summary>
        /// True only when all four core settings come from policy.
        /// </summary>
        public static bool AllPolicy => IsPolicy("sync") && IsPolicy("syncAddress") && IsPolicy("syncUser") && IsPolicy("syncPassword");

        private static string Read(string setting, string defaultValue) => Settings.Read(setting, defaultValue, false);

        private static DateTime Read(string setting, DateTime defaultValue)
        {
            string value = Read(setting, null);
            if (DateTime.TryParse(value, out DateTime result))
            {
                return result;
            }
            else
            {
                return defaultValue;
            }
        }

        private static int Read(string setting, int defaultValue)
        {
            string value = Read(setting, null);
            // Missing or non-numeric values fall back to the default, so "abc" for the admin
            // timeout gives 3600.
            if (int.TryParse(value, out int result))
            {
                return result;
            }
            else
            {
                return defaultValue;
            }
        }

        private static bool Read(string setting, bool defaultValue)
        {
            // Accepts "1" and "-1" as true and "0" as false; anything else, such as "true",
            // returns the default.
            string value = Read(setting, null);
            if (value == null)
            {
                return defaultValue;
            }
            else if (value.Equals("1") || value.Equals("-1"))
            {
                return true;
            }
            else if (value.Equals("0"))
            {
                return false;
            }
            else
            {
                return defaultValue;
            }
        }

        public static bool IsPolicy(string setting) => Settings.IsPolicy(setting);
    }
}
