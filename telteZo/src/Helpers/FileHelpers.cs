/*
 * Offers culture-invariant text parsing, XML loading with style and culture fallbacks, and a few
 * file, path and size utilities. Parsers come in pairs: one throws on bad input, the other returns
 * a caller default. The XML loaders never throw; they log the error and return null, and the
 * culture-aware ones go through FindFileInCurrentCulture to pick a localized file before the
 * neutral one.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Alphaleonis.Win32.Filesystem;
using telteZo.Core;
using telteZo.Styles;

namespace telteZo.Helpers
{
    public static class FileHelpers
    {
        /// <summary>
        /// Each read builds a new format with '.' as the decimal separator and no group separator
        /// and stores it in the field, so a caller that changes the returned instance does not
        /// affect later reads.
        /// </summary>
        public static NumberFormatInfo XmlNumberFormatInfo
        {
            get
            {
                xmlNumberFormatInfo = new NumberFormatInfo
                {
                    NumberDecimalSeparator = ".",
                    NumberGroupSeparator = ""
                };
                return xmlNumberFormatInfo;
            }
        }

        private static NumberFormatInfo xmlNumberFormatInfo;

        [DllImport("kernel32.dll")]
        private static extern int GetSystemDefaultLCID();

        /// <summary>
        /// decimal.Parse defaults to NumberStyles.Number here, so "1,234.5" parses; empty or
        /// malformed text throws, and so does null, at Trim.
        /// </summary>
        public static decimal ParseDecimal(this string value)
        {
            return decimal.Parse(value.Trim(), CultureInfo.InvariantCulture.NumberFormat);
        }

        public static decimal ParseDecimal(this string value, decimal defaultValue)
        {
            if (string.IsNullOrEmpty(value))
                return defaultValue;

            // Only a sign and a decimal point are allowed, so "1,234.5" or "1e3" yields the
            // default, not a value.
            if (decimal.TryParse(value.Trim(), NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture.NumberFormat, out var decimalResult))
                return decimalResult;

            return defaultValue;
        }

        public static float ParseFloat(this string value)
        {
            // float.Parse's default style also accepts exponents and group separators, which the
            // default-value overload below rejects.
            return float.Parse(value.Trim(), CultureInfo.InvariantCulture.NumberFormat);
        }

        public static float ParseFloat(this string value, float defaultValue)
        {
            if (string.IsNullOrEmpty(value))
                return defaultValue;

            if (float.TryParse(value.Trim(), NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture.NumberFormat, out var floatResult))
                return floatResult;

            return defaultValue;
        }

        /// <summary>
        /// Commas and spaces both split, so "1.5; 2,3" gives pieces "1.5", "", "2", "3" and the
        /// result 1.5, 2, 3; empty or non-numeric pieces are dropped. float.MinValue marks a failed
        /// piece, so that exact value in the input is dropped too.
        /// </summary>
        public static List<float> ParseFloatList(string value)
        {
            string[] split = value.Split(';', ',', ' ', '/', '\t');

            List<float> result = new List<float>();
            foreach (var piece in split)
            {
                float x = ParseFloat(piece, float.MinValue);
                if (x != float.MinValue)
                    result.Add(x);
            }

            return result;
        }

        public static int ParseInt(this string value)
        {
            return int.Parse(value.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture.NumberFormat);
        }

        public static int ParseInt(this string value, int defaultValue)
        {
            if (string.IsNullOrEmpty(value))
                return defaultValue;

            if (int.TryParse(value.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture.NumberFormat, out var intResult))
                return intResult;

            return defaultValue;
        }

        /// <summary>
        /// Only "1" and "-1" count as true; "true" and anything else give false, and a null value
        /// throws.
        /// </summary>
        public static bool ParseBool(this string value)
        {
            return value.Equals("1") || value.Equals("-1");
        }

        public static bool ParseBool(this string value, bool defaultValue)
        {
            if (value.Equals("1") || value.Equals("-1"))
                return true;

            // Only "0" is false; any other text keeps the caller's default.
            if (value.Equals("0"))
                return false;

            return defaultValue;
        }

        public static Microsoft.Office.Core.MsoTriState ParseMsoTriState(this string value)
        {
            if (value.Equals("1") || value.Equals("-1"))
                return Microsoft.Office.Core.MsoTriState.msoTrue;

            // Empty or whitespace maps to Mixed, so a missing value stays distinct from "0", which
            // is msoFalse.
            if (string.IsNullOrWhiteSpace(value))
                return Microsoft.Office.Core.MsoTriState.msoTriStateMixed;

            return Microsoft.Office.Core.MsoTriState.msoFalse;
        }

        public static TEnum ParseEnum<TEnum>(this string value, TEnum defaultValue) where TEnum : struct, Enum
        {
            if (string.IsNullOrWhiteSpace(value))
                return defaultValue;

            // Accepts member names, case-sensitive with this overload, and numeric text.
            if (Enum.TryParse(value, out TEnum resultValue))
                return resultValue;

            return defaultValue;
        }

        public static string ToString(DateTime value)
        {
            // Always the ISO order year-month-day, independent of the current culture.
            return value.ToString("yyyy-MM-dd");
        }

        public static DateTime ToDateTime(this string value)
        {
            // RoundtripKind keeps the Kind implied by a "Z" or an offset; the null provider means
            // the current culture's formats apply, and failure returns DateTime.MinValue.
            if (DateTime.TryParse(value, null, DateTimeStyles.RoundtripKind, out var result))
                return result;

            return DateTime.MinValue;
        }

        /// <summary>
        /// A missing file returns null without logging; a parse or read error is logged and also
        /// returns null.
        /// </summary>
        public static SafeXmlDocument LoadXmlDocument(string xmlPath)
        {
            if (!File.Exists(xmlPath))
                return null;

            var xmlDoc = new SafeXmlDocument();

            try
            {
                xmlDoc.Load(xmlPath);
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
                return null;
            }

            return xmlDoc;
        }

        public static SafeXmlDocument LoadXmlString(string xml)
        {
            var xmlDoc = new SafeXmlDocument();

            try
            {
                xmlDoc.LoadXml(xml);
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
                return null;
            }

            return xmlDoc;
        }

        public static SafeXmlDocument LoadXmlDocumentInCurrentCulture(string xmlPath, string xmlName)
        {
            try
            {
                // Plain concatenation, so xmlPath must end with a separator.
                var filePath = FindFileInCurrentCulture(xmlPath + xmlName);
                if (filePath != null)
                {
                    var xmlDoc = new SafeXmlDocument();
                    xmlDoc.Load(filePath);
                    return xmlDoc;
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }

            return null;
        }

        public static SafeXmlDocument LoadXmlDocumentInCurrentStyle(string xmlName)
        {
            return LoadXmlDocumentInStyle(StyleManager.GetOrSelectStyle(), xmlName);
        }

        /// <summary>
        /// Search order: the style's folder first, then the shared customization folder; a null
        /// style goes straight to the shared folder.
        /// </summary>
        public static SafeXmlDocument LoadXmlDocumentInStyle(Style style, string xmlName)
        {
            if (style != null)
            {
                // Try to load xmlDoc in style's path.
                var xmlDoc = LoadXmlDocument(style.Path + xmlName);
                if (xmlDoc != null)
                {
                    return xmlDoc;
                }
            }

            // Fall back to common customization files.
            return LoadXmlDocument(@Paths.Customization + xmlName);
        }

        /// <summary>
        /// Both steps go through FindFileInCurrentCulture, so a localized file in the shared folder
        /// does not beat a neutral file in the style's folder.
        /// </summary>
        public static SafeXmlDocument LoadXmlDocumentInCurrentStyleAndCulture(string xmlName)
        {
            // Try to load xmlDoc in style's path.
            var xmlDoc = LoadXmlDocumentInCurrentCulture(StyleManager.GetOrSelectStyle().Path, xmlName);
            if (xmlDoc != null)
            {
                return xmlDoc;
            }

            // Fall back to common customization files.
            return LoadXmlDocumentInCurrentCulture(@Paths.Customization, xmlName);
        }

        private static string ReadFileInCurrentCulture(string fullPath)
        {
            // Without a dot, LastIndexOf in FindFileInCurrentCulture would return -1 and Substring
            // would throw.
            if (!fullPath.Contains("."))
            {
                UiHelpers.LogError("Invalid Path: " + fullPath);
                return null;
            }

            var filePath = FindFileInCurrentCulture(fullPath);
            if (filePath == null)
                return null;

            try
            {
                using (var stream = File.OpenText(filePath))
                {
                    return stream.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
                return null;
            }
        }

        public static string FindFileInCurrentCulture(string fullPath)
        {
            var currentCulture = UiHelpers.CurrentCulture;
            // For "Menu.xml" under de-DE the format is "Menu.{0}.xml", tried as "Menu.de-DE.xml",
            // then "Menu.de.xml", then "Menu.xml"; null if none exists.
            string filePathFormat = fullPath.Substring(0, fullPath.LastIndexOf(".")) + ".{0}" + fullPath.Substring(fullPath.LastIndexOf("."));

            if (File.Exists(string.Format(filePathFormat, currentCulture.Name)))
            {
                return string.Format(filePathFormat, currentCulture.Name);
            }
            else if (File.Exists(string.Format(filePathFormat, currentCulture.TwoLetterISOLanguageName)))
            {
                return string.Format(filePathFormat, currentCulture.TwoLetterISOLanguageName);
            }
            else if (File.Exists(fullPath))
            {
                return fullPath;
            }

            return null;
        }

        public static bool MoveAndOverwrite(string source, string destination)
        {
            try
            {
                if (File.Exists(source))
                {
                    // An existing destination is replaced by copying over it and then deleting the
                    // source; if the delete fails, false is returned with both files left in
                    // place.
                    if (File.Exists(destination))
                    {
                        File.Copy(source, destination, true);
                        File.Delete(source);
                        return true;
                    }

                    File.Move(source, destination);
                    return true;
                }

                UiHelpers.LogError($"MoveAndOverwrite: Source file {source} not found.");
                return false;
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
                return false;
            }
        }

        public static string SpliceText(string text, int lineLength)
        {
            // '.' does not match line breaks, so a newline goes after every full run of lineLength
            // characters: "abcdefg" with 3 becomes "abc", "def", "g" on three lines, and an exact
            // multiple ends with a newline.
            return Regex.Replace(text, "(.{" + lineLength.ToString() + "})", "$1" + Environment.NewLine);
        }

        public static string CombinePathOrUrl(params string[] paths)
        {
            var hasLink = false;
            for (var i = 0; i < paths.Length; i++)
            {
                if (paths[i].Contains("/")) hasLink = true;
                // A leading "\\" or "\" (or "/") on the first part is kept so UNC and rooted
                // paths stay rooted; all other parts lose leading and trailing slashes.
                paths[i] = i == 0 && (paths[i].StartsWith(@"\", StringComparison.Ordinal) || paths[i].StartsWith("/", StringComparison.Ordinal)) ? paths[i].TrimEnd('/', '\\') : paths[i].Trim('/', '\\');
            }

            return hasLink ? string.Join("/", paths) : string.Join(@"\", paths);
        }

        public static void DeleteDirectory(string target_dir)
        {
            string[] files = Directory.GetFiles(target_dir);
            string[] dirs = Directory.GetDirectories(target_dir);

            foreach (string file in files)
            {
                // Attributes are reset to Normal so read-only files can be deleted; files go
                // before subdirectories, and the directory itself goes last, once empty.
                File.SetAttributes(file, System.IO.FileAttributes.Normal);
                File.Delete(file);
            }

            foreach (string dir in dirs)
                DeleteDirectory(dir);

            Directory.Delete(target_dir, false, true);
        }

        public static void UnhideDirectory(DirectoryInfo dirInfo)
        {
            // Clearing only the Hidden bit keeps every other attribute; subdirectories are handled
            // by the recursive call below.
            dirInfo.Attributes &= ~System.IO.FileAttributes.Hidden;

            foreach (var file in dirInfo.GetFiles())
            {
                file.Attributes &= ~System.IO.FileAttributes.Hidden;
            }

            foreach (var subDir in dirInfo.GetDirectories())
            {
                UnhideDirectory(subDir);
            }
        }

        public static string GetBytesString(long bytes)
        {
            string[] Suffix = { "B", "KB", "MB", "GB", "TB", "PB", "EB" }; // Longs run out around EB
            if (bytes == 0)
                return "0 " + Suffix[0];
            // The index is the floored base-1024 logarithm: 1536 gives 1.06, so i is 1 and
            // 1536/1024 rounds to "1.5 KB"; -2048 gives "-2 KB". Math.Abs throws OverflowException
            // for long.MinValue, and ToString uses the current culture's decimal separator.
            int i = Convert.ToInt32(Math.Floor(Math.Log(Math.Abs(bytes), 1024)));
            double scaledSize = Math.Round(Math.Abs(bytes) / Math.Pow(1024, i), 1);
            return (Math.Sign(bytes) * scaledSize).ToString() + " " + Suffix[i];
        }
    }
}
