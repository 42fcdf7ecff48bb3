using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;

namespace zallaLor
{
    public class Program
    {
        private static string settingsPath = Path.GetTempPath() + @"zallaLor.txt";
        private static string logPath = Path.GetTempPath() + @"zallaLor_error_log.txt";

        public static void Main(string[] args)
        {
            if (File.Exists(settingsPath))
            {
                try
                {
                    var file = File.ReadAllText(settingsPath);

                    if (file != null && file.EndsWith(".msi") && file.IndexOf('"') < 0)
                    {
                        Process[] candidate;
                        do
                        {
                            Thread.Sleep(1000);
                            candidate = Process.GetProcessesByName("POWERPNT");
                        }
                        while (candidate.Length != 0);

                        var msiInstall = new Process()
                        {
                            StartInfo = {
                                FileName = "msiexec",
                                Arguments = string.Format("/i \"{0}\"", file)
                            }
                        };

                        msiInstall.Start();
                    }
                    else if (file != null)
                    {
                        LogError(string.Format("Settings file invalid ({0})", file));
                    }
                    else
                    {
                        LogError("Settings file invalid (null)");
                    }
                }
                catch (Exception e)
                {
                    LogError(e);
                }
            }
            else
            {
                LogError(string.Format("Settings file missing ({0})", settingsPath));
            }
        }

        public static void LogError(Exception e)
        {
            LogError(e.ToString());
        }

        public static void LogError(string message)
        {
            try
            {
                using (StreamWriter sw = new StreamWriter(logPath, true))
                {
                    if (sw != null)
                    {
                        sw.WriteLine(DateTime.Now.ToString(CultureInfo.InvariantCulture) + "\t" + message);
                    }
                }
            }
            catch { }
        }
    }
}
