using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using telteZo.Forms;
using telteZo.Helpers;

namespace telteZo.Core
{
    /// <summary>
    /// Settings come from two XML files: Program.xml in the program folder holds defaults and
    /// policies, User.xml in the user folder holds the user's own values. Every access to the two
    /// documents goes through one lock.
    /// </summary>
    public static partial class Settings
    {
        /// <summary>
        /// Single lock shared by all readers and writers. Write calls Save and ResetUserSettings
        /// calls Write while already holding it, which only works because Monitor locks are
        /// re-entrant.
        /// </summary>
        private static readonly object locker = new object();
        private const string USER_XML = "User.xml";
        private const string PROGRAM_XML = "Program.xml";
        private static SafeXmlDocument xmlUser;
        private static SafeXmlDocument xmlProgram;

        /// <summary>
        /// Gets a value indicating whether the user settings file did not exist before
        /// <see cref="Initialize(bool)"/> created it.
        /// </summary>
        public static bool FreshInstall { get; private set; }

        /// <summary>
        /// Read <see cref="PROGRAM_XML"/> and <see cref="USER_XML"/> and store their content in memory.
        /// </summary>
        /// <param name="create">If <c>true</c>, creates <see cref="USER_XML"/> in case it does not exist yet.</param>
        public static void Initialize(bool create = true)
        {
            lock (locker)
            {
                // Paths.User itself reads the "userPath" setting, and xmlProgram is assigned just
                // before, so a userPath set in Program.xml takes effect here. A userPath stored in
                // User.xml cannot, because that file is not loaded yet.
                xmlProgram = FileHelpers.LoadXmlDocument(Paths.Program + PROGRAM_XML);
                xmlUser = FileHelpers.LoadXmlDocument(Paths.User + USER_XML);

                // Non-short-circuit '&', so both sides are evaluated. The result is the same as
                // '&&' because both operands are plain bools.
                if (xmlUser == null & create)
                {
                    // Create a new if it does not exist yet.
                    FreshInstall = true;
                    // A new file holds only the root element "rendavo", which is the root every XPath
                    // query in this class expects.
                    xmlUser = new SafeXmlDocument();
                    var newNode = xmlUser.CreateElement("rendavo");
                    xmlUser.AppendChild(newNode);
                    // Save needs xmlUser to be non-null, so it must run after the document has
                    // been built.
                    Save();
                }

                // If the User.xml already existed, but is hidden, unhide it
                if (new Alphaleonis.Win32.Filesystem.FileInfo(Paths.User + USER_XML).Attributes.HasFlag(System.IO.FileAttributes.Hidden))
                {
                    //File is hidden, and may have been created on a previous version that hid it.
                    FileHelpers.UnhideDirectory(new Alphaleonis.Win32.Filesystem.DirectoryInfo(Paths.User).Parent);
                }
            }
        }

        /// <summary>
        /// Delete a specified setting from the user settings, effectively resetting the setting to the default value.
        /// </summary>
        /// <param name="setting">The setting.</param>
        /// <returns><c>true</c> if the setting was present and could be removed; otherwise <c>false</c>.</returns>
        public static bool Delete(string setting)
        {
            lock (locker)
            {
                if (xmlUser == null)
                {
                    return false;
                }

                // The name is inserted into the XPath unescaped. A name containing a single quote
                // makes an invalid expression, and SelectSingleNode throws instead of returning
                // null.
                var node = (XmlElement)xmlUser.SelectSingleNode($"/rendavo/setting[@name='{setting}']");
                if (node == null)
                {
                    return false;
                }

                try
                {
                    // If Save fails after the removal, the node is already gone from memory but
                    // the method reports false.
                    node.ParentNode.RemoveChild(node);
                    Save();
                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Read a boolean value from the XML documents.
        /// If the setting cannot be found in <see cref="USER_XML"/>,
        /// <see cref="PROGRAM_XML"/> is queried as well.
        /// For values stored at user level, settings that are set to
        /// an administrative policy (i.e., have already been read from
        /// <see cref="PROGRAM_XML"/>), the user specified value will be ignored.
        /// </summary>
        /// <param name="setting">The setting.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>The value based on the settings, or <paramref name="defaultValue"/> if nothing was found</returns>
        /// <remarks>Only '1' and '-1' are treated as <c>true</c> - any other value is <c>false</c>.</remarks>
        public static bool Read(string setting, bool defaultValue)
        {
            lock (locker)
            {
                // If there is a user setting at user level, that is not an admin policy, return that
                if (!IsPolicy(setting) && xmlUser != null)
                {
                    var userNode = (XmlElement)xmlUser.SelectSingleNode($"/rendavo/setting[@name='{setting}']");
                    if (userNode != null)
                    { 
                        var userValue = userNode.GetAttribute("value");
                        // Only "1" and "-1" count as true. An empty value attribute also gives
                        // false rather than falling through to Program.xml or the default.
                        return userValue.Equals("1") || userValue.Equals("-1");
                    }
                }

                // Look for the setting at program level
                if (xmlProgram != null)
                {
                    var progNode = (XmlElement)xmlProgram.SelectSingleNode($"/rendavo/setting[@name='{setting}']");
                    if (progNode != null)
                    { 
                        var progValue = progNode.GetAttribute("value");
                        return progValue.Equals("1") || progValue.Equals("-1");
                    }
                }

                // Fallback - not in user or program settings
                return defaultValue;
            }
        }

        /// <summary>
        /// Read an integer value from the XML documents.
        /// If the setting cannot be found in <see cref="USER_XML"/>,
        /// <see cref="PROGRAM_XML"/> is queried as well.
        /// For values stored at user level, settings that are set to
        /// an administrative policy (i.e., have already been read from
        /// <see cref="PROGRAM_XML"/>), the user specified value will be ignored.
        /// </summary>
        /// <param name="setting">The setting.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>The value based on the settings, or <paramref name="defaultValue"/> if nothing was found</returns>
        public static int Read(string setting, int defaultValue)
        {
            lock (locker)
            {
                // If there is a user setting at user level, that is not an admin policy, return that
                if (!IsPolicy(setting) && xmlUser != null)
                {
                    var userNode = (XmlElement)xmlUser.SelectSingleNode($"/rendavo/setting[@name='{setting}']");
                    // A user value that does not parse as an integer is skipped, and the program
                    // value or the default is used instead.
                    if (userNode != null
                        && Int32.TryParse(userNode.GetAttribute("value"), out var userValue))
                    {
                        return userValue;
                    }
                }

                // Look for the setting at program level
                if (xmlProgram != null)
                {
                    var progNode = (XmlElement)xmlProgram.SelectSingleNode($"/rendavo/setting[@name='{setting}']");
                    if (progNode != null
                        && Int32.TryParse(progNode.GetAttribute("value"), out var progValue))
                    {
                        return progValue;
                    }
                }

                // Fallback - not in user or program settings
                return defaultValue;
            }
        }

        /// <summary>
        /// Read a float value from the XML documents.
        /// If the setting cannot be found in <see cref="USER_XML"/>,
        /// <see cref="PROGRAM_XML"/> is queried as well.
        /// For values stored at user level, settings that are set to
        /// an administrative policy (i.e., have already been read from
        /// <see cref="PROGRAM_XML"/>), the user specified value will be ignored.
        /// </summary>
        /// <param name="setting">The setting.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>The value based on the settings, or <paramref name="defaultValue"/> if nothing was found</returns>
        public static float Read(string setting, float defaultValue)
        {
            lock (locker)
            {
                // If there is a user setting at user level, that is not an admin policy, return that
                if (!IsPolicy(setting) && xmlUser != null)
                {
                    var userNode = (XmlElement)xmlUser.SelectSingleNode($"/rendavo/setting[@name='{setting}']");
                    // Parsed with the invariant culture to match Write(string, float), so "1.5"
                    // reads as 1.5 whatever the user's locale.
                    if (userNode != null
                        && Single.TryParse(userNode.GetAttribute("value"), NumberStyles.Float, CultureInfo.InvariantCulture, out var userValue))
                    {
                        return userValue;
                    }
                }

                // Look for the setting at program level
                if (xmlProgram != null)
                {
                    var progNode = (XmlElement)xmlProgram.SelectSingleNode($"/rendavo/setting[@name='{setting}']");
                    if (progNode != null
                        && Single.TryParse(progNode.GetAttribute("value"), NumberStyles.Float, CultureInfo.InvariantCulture, out var progValue))
                    {
                        return progValue;
                    }
                }

                // Fallback - not in user or program settings
                return defaultValue;
            }
        }

        /// <summary>
        /// Read a <see cref="DateTime"/> value from the XML documents.
        /// If the setting cannot be found in <see cref="USER_XML"/>,
        /// <see cref="PROGRAM_XML"/> is queried as well.
        /// For values stored at user level, settings that are set to
        /// an administrative policy (i.e., have already been read from
        /// <see cref="PROGRAM_XML"/>), the user specified value will be ignored.
        /// </summary>
        /// <param name="setting">The setting.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>The value based on the settings, or <paramref name="defaultValue"/> if nothing was found</returns>
        public static DateTime Read(string setting, DateTime defaultValue)
        {
            lock (locker)
            {
                // If there is a user setting at user level, that is not an admin policy, return that
                if (!IsPolicy(setting) && xmlUser != null)
                {
                    var userNode = (XmlElement)xmlUser.SelectSingleNode($"/rendavo/setting[@name='{setting}']");
                    // RoundtripKind keeps the Kind of the "o" format written by Write(string,
                    // DateTime). The null provider means the current culture is used for any other
                    // format.
                    if (userNode != null
                        && DateTime.TryParse(userNode.GetAttribute("value"), null, DateTimeStyles.RoundtripKind, out var userValue))
                    {
                        return userValue;
                    }
                }

                // Look for the setting at program level
                if (xmlProgram != null)
                {
                    var progNode = (XmlElement)xmlProgram.SelectSingleNode($"/rendavo/setting[@name='{setting}']");
                    if (progNode != null
                        && DateTime.TryParse(progNode.GetAttribute("value"), null, DateTimeStyles.RoundtripKind, out var progValue))
                    {
                        return progValue;
                    }
                }

                // Fallback - not in user or program settings
                return defaultValue;
            }
        }

        /// <summary>
        /// Read the XML element of a setting.
        /// If the setting cannot be found in <see cref="USER_XML"/> or is an
        /// administrative policy, <see cref="PROGRAM_XML"/> is queried instead.
        /// </summary>
        /// <param name="setting">The setting.</param>
        /// <returns>The element of the setting, or <c>null</c> if nothing was found</returns>
        public static XmlElement Read(string setting)
        {
            lock (locker)
            {
                // If there is a user setting at user level, that is not an admin policy, return that
                if (!IsPolicy(setting) && xmlUser != null)
                {
                    var userNode = (XmlElement)xmlUser.SelectSingleNode($"/rendavo/setting[@name='{setting}']");
                    if (userNode != null)
                    {
                        return userNode;
                    }
                }

                // Look for the setting at program level
                if (xmlProgram != null)
                {
                    // Unlike the typed reads, this returns the Program.xml element even when the
                    // user element exists but is a policy. It returns null when neither file has
                    // the setting.
                    return (XmlElement)xmlProgram.SelectSingleNode($"/rendavo/setting[@name='{setting}']");
                }

                return null;
            }
        }

        /// <summary>
        /// Read a string value from the XML documents.
        /// If the setting cannot be found in <see cref="USER_XML"/>,
        /// <see cref="PROGRAM_XML"/> is queried as well.
        /// For values stored at user level, settings that are set to
        /// an administrative policy (i.e., have already been read from
        /// <see cref="PROGRAM_XML"/>), the user specified value will be ignored.
        /// 
        /// Using <paramref name="ignoreEmpty"/>, empty strings can be checked for
        /// in a shortcut (instead of comparing with .Length() == 0 or string.IsNullOrEmpty()).
        /// </summary>
        /// <param name="setting">The setting.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <param name="ignoreEmpty">If <c>true</c>, empty strings are ignored (i.e., instead
        /// they are considered not to be present, and <paramref name="defaultValue"/> will be
        /// returned instead).</param>
        /// <returns>
        /// The value based on the settings, or <paramref name="defaultValue"/> if nothing was found
        /// </returns>
        public static string Read(string setting, string defaultValue, bool ignoreEmpty = false)
        {
            lock (locker)
            {
                // If there is a user setting at user level, that is not an admin policy, return that
                if (!IsPolicy(setting) && xmlUser != null)
                {
                    var userNode = (XmlElement)xmlUser.SelectSingleNode($"/rendavo/setting[@name='{setting}']");
                    if (userNode != null)
                    {
                        // Found in user file
                        var userValue = userNode.GetAttribute("value");
                        // With ignoreEmpty, an empty user value falls through to Program.xml and
                        // then to the default, rather than hiding them.
                        if (!ignoreEmpty || userValue.Length > 0)
                        {
                            return userValue;
                        }
                    }
                }

                // Look for the setting at program level
                if (xmlProgram != null)
                {
                    var progNode = (XmlElement)xmlProgram.SelectSingleNode($"/rendavo/setting[@name='{setting}']");
                    if (progNode != null)
                    {
                        // Found in program file
                        var progValue = progNode.GetAttribute("value");
                        if (!ignoreEmpty || progValue.Length > 0)
                        {
                            return progValue;
                        }
                    }
                }

                // Fallback - not in user or program settings
                return defaultValue;
            }
        }

        /// <summary>
        /// Read an encrypted string setting and decrypt it.
        /// </summary>
        /// <param name="setting">The setting.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <param name="ignoreEmpty">If <c>true</c>, empty strings are ignored (i.e., instead
        /// they are considered not to be present, and <paramref name="defaultValue"/> will be
        /// returned instead).</param>
        /// <returns>The value based on the settings, or <paramref name="defaultValue"/>
        /// if nothing was found or decryption failed.</returns>
        public static string ReadEncrypted(string setting, string defaultValue, bool ignoreEmpty = false)
        {
            try
            {
                // Read already falls back to defaultValue, so defaultValue itself is passed to
                // Decrypt when the setting is missing. If that fails, the catch returns
                // defaultValue unchanged.
                return EncryptionHelpers.Decrypt(Read(setting, defaultValue, ignoreEmpty));
            }
            catch
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Like <see cref="Read(string, string, bool)"/> but assumes that the value of the setting
        /// has been written in the invariant culture and returns it formatted in the current culture.
        /// </summary>
        /// <param name="setting">The setting.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <param name="ignoreEmpty">If <c>true</c>, empty strings are ignored (i.e., instead
        /// they are considered not to be present, and <paramref name="defaultValue"/> will be
        /// returned instead).</param>
        /// <returns>The value based on the settings, or <paramref name="defaultValue"/> if nothing was found</returns>
        public static string ReadInCurrentCulture(string setting, string defaultValue, bool ignoreEmpty = false)
        {
            lock (locker)
            {
                // If there is a user setting at user level, that is not an admin policy, return that
                if (!IsPolicy(setting) && xmlUser != null)
                {
                    var userNode = (XmlElement)xmlUser.SelectSingleNode($"/rendavo/setting[@name='{setting}']");
                    if (userNode != null)
                    {
                        // Found in user file
                        var userValue = XmlHelpers.GetAttributeInCurrentCulture(userNode, "value");
                        if (!ignoreEmpty || userValue.Length > 0)
                        {
                            return userValue;
                        }
                    }
                }

                // Look for the setting at program level
                if (xmlProgram != null)
                {
                    var progNode = (XmlElement)xmlProgram.SelectSingleNode($"/rendavo/setting[@name='{setting}']");
                    if (progNode != null)
                    {
                        // Found in program file
                        var progValue = XmlHelpers.GetAttributeInCurrentCulture(progNode, "value");
                        if (!ignoreEmpty || progValue.Length > 0)
                        {
                            return progValue;
                        }
                    }
                }

                // Fallback - not in user or program settings
                return defaultValue;
            }
        }

        /// <summary>
        /// Read a string value from <see cref="USER_XML"/> only.
        /// Policies are ignored here! Use <see cref="Read(string, string, bool)"/>
        /// for reading respecting policies.
        /// 
        /// Using <paramref name="ignoreEmpty"/>, empty strings can be checked for
        /// in a shortcut (instead of comparing with .Length() == 0 or string.IsNullOrEmpty()).
        /// </summary>
        /// <param name="setting">The setting.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <param name="ignoreEmpty">If <c>true</c>, empty strings are ignored (i.e., instead
        /// they are considered not to be present, and <paramref name="defaultValue"/> will be
        /// returned instead).</param>
        /// <returns>The user-defined setting or <paramref name="defaultValue"/> if nothing was found</returns>
        public static string ReadUser(string setting, string defaultValue, bool ignoreEmpty = false)
        {
            // Bypasses IsPolicy, so a user value is returned even for a setting that is locked by
            // policy.
            return Read(xmlUser, setting, defaultValue, ignoreEmpty);
        }

        /// <summary>
        /// Read a string value from <see cref="PROGRAM_XML"/> only.
        /// 
        /// Using <paramref name="ignoreEmpty"/>, empty strings can be checked for
        /// in a shortcut (instead of comparing with .Length() == 0 or string.IsNullOrEmpty()).
        /// </summary>
        /// <param name="setting">The setting.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <param name="ignoreEmpty">If <c>true</c>, empty strings are ignored (i.e., instead
        /// they are considered not to be present, and <paramref name="defaultValue"/> will be
        /// returned instead).</param>
        /// <returns>The program setting or <paramref name="defaultValue"/> if nothing was found</returns>
        public static string ReadProgram(string setting, string defaultValue, bool ignoreEmpty = false)
        {
            return Read(xmlProgram, setting, defaultValue, ignoreEmpty);
        }

        /// <summary>
        /// Read a boolean setting from <see cref="PROGRAM_XML"/> only.
        /// </summary>
        /// <param name="setting">The setting.</param>
        /// <param name="defaultValue">The default value.</param>
        public static bool ReadProgram(string setting, bool defaultValue)
        {
            return Read(xmlProgram, setting, defaultValue);
        }

        /// <summary>
        /// Shared lookup for a single document with no policy handling. It returns defaultValue
        /// when the document was never loaded.
        /// </summary>
        private static string Read(SafeXmlDocument xml, string setting, string defaultValue, bool ignoreEmpty = false)
        {
            lock (locker)
            {
                if (xml != null)
                {
                    var node = (XmlElement)xml.SelectSingleNode($"/rendavo/setting[@name='{setting}']");
                    if (node != null)
                    {
                        // Found in XML
                        var value = node.GetAttribute("value");
                        if (!ignoreEmpty || value.Length > 0)
                        {
                            return value;
                        }
                    }
                }

                // Fallback - not in the given settings
                return defaultValue;
            }
        }

        private static bool Read(SafeXmlDocument xml, string setting, bool defaultValue)
        {
            lock (locker)
            {
                if (xml != null)
                {
                    var node = (XmlElement)xml.SelectSingleNode($"/rendavo/setting[@name='{setting}']");
                    if (node != null)
                    {
                        // Found in XML
                        var value = node.GetAttribute("value");
                        // Same truth rule as Read(string, bool): only "1" or "-1" are true.
                        return value.Equals("1") || value.Equals("-1");
                    }
                }

                // Fallback - not in the given settings
                return defaultValue;
            }
        }

        /// <summary>
        /// Write a boolean value to the <see cref="USER_XML"/>.
        /// </summary>
        /// <param name="setting">The setting.</param>
        /// <param name="value">The value.</param>
        public static void Write(string setting, bool value)
        {
            if (value)
            {
                // Stored as "1" or "0", which the boolean readers map back to true and false.
                Write(setting, "1");
            }
            else
            {
                Write(setting, "0");
            }
        }

        /// <summary>
        /// Write an integer value to the <see cref="USER_XML"/>.
        /// </summary>
        /// <param name="setting">The setting.</param>
        /// <param name="value">The value.</param>
        public static void Write(string setting, int value)
        {
            // ToString without a culture uses the current culture. Int32.TryParse in Read also
            // uses the current culture, so the two match on the same machine.
            Write(setting, value.ToString());
        }

        /// <summary>
        /// Write a float value to the <see cref="USER_XML"/>.
        /// </summary>
        /// <param name="setting">The setting.</param>
        /// <param name="value">The value.</param>
        public static void Write(string setting, float value)
        {
            // Invariant culture so that the reader, which also parses invariantly, sees the same
            // decimal separator.
            Write(setting, value.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Write a <see cref="DateTime"/> value to the <see cref="USER_XML"/>.
        /// </summary>
        /// <param name="setting">The setting.</param>
        /// <param name="value">The value.</param>
        public static void Write(string setting, DateTime value)
        {
            // The round-trip "o" format keeps full precision and the Kind. Read parses it with
            // RoundtripKind.
            Write(setting, value.ToString("o"));
        }

        /// <summary>
        /// Write a string value to a setting to the <see cref="USER_XML"/>.
        /// </summary>
        /// <param name="setting">The setting.</param>
        /// <param name="value">The value.</param>
        public static void Write(string setting, string value)
        {
            lock (locker)
            {
                // Writes are dropped without notice when User.xml could not be loaded and
                // Initialize was called with create false.
                if (xmlUser == null)
                {
                    return;
                }

                var node = (XmlElement)xmlUser.SelectSingleNode($"/rendavo/setting[@name='{setting}']");
                if (node == null)
                {
                    // Missing settings are added as new "setting" children of the root. Every
                    // write saves the whole file at once.
                    node = xmlUser.CreateElement("setting");
                    node.SetAttribute("name", setting);
                    xmlUser.DocumentElement.AppendChild(node);
                }

                node.SetAttribute("value", value);
                Save();
            }
        }

        /// <summary>
        /// Write an encrypted string to a setting to the <see cref="USER_XML"/>.
        /// </summary>
        /// <param name="setting">The setting.</param>
        /// <param name="value">The value.</param>
        public static void WriteEncrypted(string setting, string value)
        {
            // Values are stored encrypted. ReadEncrypted decrypts them again and returns its
            // default if decryption throws.
            Write(setting, EncryptionHelpers.Encrypt(value));
        }

        /// <summary>
        /// Tries to save the <see cref="USER_XML"/> a bunch of times,
        /// sleeping in between retries. Raises error if it's still not
        /// possible after this.
        /// </summary>
        private static void Save()
        {
            lock (locker)
            {
                // Up to 10 attempts. An IOException, such as the file being locked by another
                // process, is retried after 100 ms, for about 0.9 s of waiting in total. The tenth
                // IOException is not caught and reaches the caller.
                for (var i = 0; i < 10; i++)
                {
                    try
                    {
                        xmlUser.Save(Paths.User + USER_XML);
                        return;
                    }
                    catch (System.IO.IOException) when (i < 9)
                    {
                        System.Threading.Thread.Sleep(100);
                    }
                    catch (UnauthorizedAccessException ex)
                    {
                        try
                        {
                            var level = ProcessHelpers.GetIntegrityLevel();
                            UiHelpers.SendError($"Integrity Level = {level}{Environment.NewLine}{ex}{Environment.NewLine}{Environment.CommandLine}");
                        }
                        catch (Exception ex2)
                        {
                            UiHelpers.SendError(ex2);
                        }
                        return;
                    }
                }
            }
        }


        /// <summary>
        /// Checks whether the setting in question is set by an XML policy.
        /// </summary>
        /// <param name="setting">The setting's name.</param>
        /// <returns>True, if this setting is an admin policy.</returns>
        public static bool IsPolicy(string setting)
        {
            lock (locker)
            {
                // Look for the setting at program level
                if (xmlProgram != null)
                {
                    var progNode = (XmlElement)xmlProgram.SelectSingleNode($"/rendavo/setting[@name='{setting}']");
                    if (progNode != null)
                    {
                        // If the setting is present in Program.xml
                        // and is set as policy, it's an admin policy.
                        return progNode.GetAttribute("policy") == "1";
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// The "option" elements of Program.xml, or null when Program.xml was not loaded.
        /// </summary>
        public static XmlNodeList PptOptions
        {
            get
            {
                lock (locker)
                {
                    if (xmlProgram == null)
                    {
                        return null;
                    }

                    var nodes = xmlProgram.SelectNodes($"/rendavo/option");
                    return nodes;
                }
            }
        }

        /// <summary>
        /// Reset user settings if they match the pattern defined
        /// in Program.xml.
        /// </summary>
        public static void ResetUserSettings()
        {
            lock (locker)
            {
                if (xmlProgram == null || xmlUser == null)
                {
                    return;
                }

                var nodes = xmlProgram.SelectNodes($"/rendavo/setting");
                // For each Program.xml setting that the user has overridden, every matching
                // "reset" child overwrites the user value. A reset with no pattern always applies.
                foreach (XmlElement node in nodes)
                {
                    var name = node.GetAttribute("name");
                    if (string.IsNullOrWhiteSpace(name))
                    {
                        continue;
                    }

                    // ReadUser deliberately ignores policy, because the value stored in User.xml
                    // is what gets reset.
                    var userValue = ReadUser(name, null);
                    if (userValue == null)
                    {
                        // User has not set the setting before - no need to look further
                        continue;
                    }

                    // Go through all reset elements that have been defined for the setting
                    var resets = node.SelectNodes("./reset");
                    foreach (XmlElement reset in resets)
                    {
                        var pattern = reset.GetAttribute("pattern");
                        // Regex.IsMatch is unanchored, so a pattern matches anywhere in the value
                        // unless it contains ^ or $.
                        if (!string.IsNullOrEmpty(pattern)
                            && !Regex.IsMatch(userValue, pattern))
                        {
                            // Pattern provided but not matching user value
                            continue;
                        }

                        // Write as user setting
                        var rValue = reset.GetAttribute("value");
                        // Each matching reset writes and saves immediately. When several resets
                        // match, the last one wins. Later resets are still tested against the
                        // original value, not the one just written.
                        Write(name, rValue);
                    }
                }
            }
        }

        /// <summary>
        /// Reloads only User.xml; Program.xml keeps its current content. If the file is missing,
        /// xmlUser becomes null and later writes are dropped.
        /// </summary>
        public static void Reload()
        {
            lock (locker)
            {
                xmlUser = FileHelpers.LoadXmlDocument(Paths.User + USER_XML);
            }
        }
    }
}
