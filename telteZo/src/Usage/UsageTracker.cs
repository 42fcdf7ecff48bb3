/*
 * Records feature usage in a tab-separated file under the user folder and uploads it in aggregated
 * JSON form. Initialize must run first: only when the track setting is on does it enable tracking
 * and set the file path and anonymous mode that Track and Send read from static fields. Track
 * appends one line per call. Send groups the lines by class, id and tag and posts them with
 * product, license and optional identity fields. It deletes the file when the server answers "0".
 */
using telteZo.Core;
using telteZo.Helpers;
using System;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Runtime.Remoting.Messaging;

namespace telteZo.Usage
{
    public class UsageTracker
    {
        /// <summary>
        /// Stays false until Initialize finds tracking enabled; until then Track and Send return at
        /// once.
        /// </summary>
        private static bool active;
        private static bool anonymous;
        private static string trackFile;

        public static void Initialize()
        {
            if (Settings.Read("track", false))
            {
                active = true;
                trackFile = System.IO.Path.Combine(Paths.User, "telteZo.ee");
                anonymous =  Settings.Read("trackAnonymous", false);
            }
        }

        public static void Track(string cls, string id, string tag)
        {
            try
            {
                if (!active)
                    return;

                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(trackFile));
                // Each line holds the UTC timestamp, cls, id and tag joined by tabs, formatted in
                // invariant culture so Send can split it back into four columns; failures are
                // logged rather than thrown.
                System.IO.File.AppendAllText(trackFile, string.Join("\t", DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture), cls, id, tag) + Environment.NewLine);
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }

        }

        public static void Send()
        {
            try
            {
                if (!active || !System.IO.File.Exists(trackFile))
                    return;

                Dictionary<string, List<string>> usageDict = new Dictionary<string, List<string>>();
                foreach (var line in System.IO.File.ReadLines(trackFile))
                {
                    // Blank lines and lines that do not split into exactly four columns are
                    // skipped. The last three columns form the key and timestamps collect per key:
                    // lines "t1, c, i, g" and "t2, c, i, g" (tab-separated) give one key with
                    // timestamps t1 and t2.
                    if (string.IsNullOrWhiteSpace(line)) continue;
                    var cols = line.Split('\t');
                    if (cols.Length != 4) continue;
                    var key = string.Join("\t", cols.Skip(1));
                    if (usageDict.ContainsKey(key))
                    {
                        usageDict[key].Add(cols[0]);
                    }
                    else
                    {
                        List<string> timeStamps = new List<string>();
                        timeStamps.Add(cols[0]);
                        usageDict.Add(key, timeStamps);
                    }
                }

                List<string> usageSerial = new List<string>();
                foreach (var kv in usageDict)
                {
                    var cols = kv.Key.Split('\t');
                    // Each key becomes an object with cl, id, tg and a ts array of its timestamps;
                    // every string passes through JavaScriptStringEncode so quotes and backslashes
                    // are escaped in the hand-built JSON.
                    var serial = string.Format("{{\"cl\":\"{0}\",\"id\":\"{1}\",\"tg\":\"{2}\",\"ts\":[{3}]}}",
                        System.Web.HttpUtility.JavaScriptStringEncode(cols[0]), System.Web.HttpUtility.JavaScriptStringEncode(cols[1]),
                        System.Web.HttpUtility.JavaScriptStringEncode(cols[2]),
                        string.Join(",", kv.Value.Select(t => "\"" + System.Web.HttpUtility.JavaScriptStringEncode(t) + "\"")));
                    usageSerial.Add(serial);
                }

                // In anonymous mode the three identity fields are sent empty; otherwise each takes
                // the hashed or plain value from LicenseManager as its own setting chooses, plain
                // by default.
                var cn = anonymous ? "" : (Settings.Read("hashComputerName", false) ? LicenseManager.HashedComputerName : LicenseManager.ComputerName);
                var dn = anonymous ? "" : (Settings.Read("hashDomainName", false) ? LicenseManager.HashedDomainName : LicenseManager.DomainName);
                var un = anonymous ? "" : (Settings.Read("hashUserName", false) ? LicenseManager.HashedUserName : LicenseManager.UserName);

                // p is written unquoted from the product value's ToString; the other fields are
                // quoted and escaped.
                var data = string.Format("{{\"fs\":[{0}],\"p\":{1},\"cn\":\"{2}\",\"dn\":\"{3}\",\"un\":\"{4}\",\"l\":\"{5}\"}}",
                    string.Join(",", usageSerial), LicenseManager.Product.ToString(),
                    System.Web.HttpUtility.JavaScriptStringEncode(cn), System.Web.HttpUtility.JavaScriptStringEncode(dn), System.Web.HttpUtility.JavaScriptStringEncode(un), System.Web.HttpUtility.JavaScriptStringEncode(LicenseManager.LicenseKey));
                
                var result = WebHelpers.HttpPost("usage", data, true, "application/json");

                if (result == "0")
                {
                    // delete after success
                    System.IO.File.Delete(trackFile);
                }
                else
                {
                    // Any answer other than "0" is logged and the file is kept, so its lines are
                    // sent again on the next Send.
                    UiHelpers.LogError(result);
                    // archive exceptionally large files for manual log review
                    var fileInFo = new System.IO.FileInfo(trackFile);
                    // Above 1,048,576 bytes (1 MiB) the file is zipped beside itself as
                    // name_yyMMdd_HHmmss.zip using local time. It is then deleted in the finally
                    // even if zipping failed, so tracking restarts with an empty file.
                    if (fileInFo.Length > 1048576) // should be an exceptional situation
                    {
                        try
                        {
                            using (var zip = System.IO.Compression.ZipFile.Open(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(trackFile), System.IO.Path.GetFileNameWithoutExtension(trackFile) + "_" + DateTime.Now.ToString("yyMMdd_HHmmss", System.Globalization.CultureInfo.InvariantCulture) + ".zip"), System.IO.Compression.ZipArchiveMode.Create))
                            {
                                zip.CreateEntryFromFileLongPath(trackFile, Alphaleonis.Win32.Filesystem.Path.GetFileName(trackFile), System.IO.Compression.CompressionLevel.Optimal);
                            }
                            UiHelpers.LogError($"'{trackFile}' archived.");
                        }
                        catch (Exception ex)
                        {
                            UiHelpers.LogError($"'{trackFile}' could not be archived.");
                            UiHelpers.LogError(ex);
                        }
                        finally
                        {
                            System.IO.File.Delete(trackFile);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex); 
            }

        }
    }
}
