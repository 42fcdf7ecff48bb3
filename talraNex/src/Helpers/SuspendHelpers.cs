/*
 * Detects when the host should pause: a PowerPoint slide show window, or a microphone or webcam in
 * use according to the capability consent store in the current user's registry. AutoSuspend polls
 * both detectors, raising AutoSuspendUpdate with Start on the first hit, Update on later hits and,
 * if Start was raised, a final Stop once nothing is found. CheckSuspend is the one-shot check.
 * Findings are AutoSuspendItem values that compare by cause and app, so duplicates are dropped,
 * and Whitelist and Blacklist decide which apps count.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;

namespace talraNex.Helpers
{
    public static class SuspendHelpers
    {
        /// <summary>
        /// Event called if powerpoint is in presentation mode or if microphone/webcam is being used if autosuspend enabled
        /// </summary>
        public static event EventHandler<AutoSuspendEventArgs> AutoSuspendUpdate;
        public static List<string> Blacklist { get; set; }
        public static List<string> Whitelist { get; set; }
        /// <summary>
        /// Blocks the calling thread for as long as something is detected; milliseconds is the
        /// pause between polls.
        /// </summary>
        public static void AutoSuspend(int milliseconds = 10000)
        {
            // Becomes true after the first event, choosing Update over Start and deciding whether
            // finally sends Stop.
            bool soonAsItEnds = false;
            try
            {
                // Check while powerpoint fullscreen or Microphone/Webcam
                while (true)
                {
                    // A fresh list on every pass, so causes that have ended are not carried into
                    // the next event.
                    List<AutoSuspendItem> items = new List<AutoSuspendItem>();
                    DetectPowerPointSlideShow(items);
                    DetectWebcamOrMicrophone(items);
                    if (items.Count == 0)
                    {
                        // Returning still runs finally; if this happens on the first pass no event
                        // was raised, so no Stop is sent either.
                        return;
                    }

                    // Handler errors are only logged, so a failing handler does not end the
                    // polling loop.
                    try
                    {
                        //AutoSuspendUpdate event may take long
                        AutoSuspendUpdate?.Invoke(null, new AutoSuspendEventArgs(soonAsItEnds ? AutoSuspendAction.Update : AutoSuspendAction.Start, items));    
                    }
                    catch (Exception ex)
                    {
                        LogHelpers.Log(ex);
                    }

                    if (!soonAsItEnds)
                    {
                        soonAsItEnds = true;
                    }

                    Thread.Sleep(milliseconds);
                }
            }
            catch (Exception ex)
            {
                // A detection error ends the loop, yet finally still sends Stop if Start went out.
                LogHelpers.Log(ex);
            }
            finally
            {
                if (soonAsItEnds)
                {
                    try
                    {
                        //AutoSuspendUpdate event may take long
                        AutoSuspendUpdate?.Invoke(null, new AutoSuspendEventArgs(AutoSuspendAction.Stop, null));
                    }
                    catch (Exception ex)
                    {
                        LogHelpers.Log(ex);
                    }
                }
            }
        }

        public static bool CheckSuspend()
        {
            // Short-circuits: the registry is not read when a slide show is found, and no item
            // lists are built.
            return DetectPowerPointSlideShow() || DetectWebcamOrMicrophone();
        }

        public static bool DetectPowerPointSlideShow(List<AutoSuspendItem> items = null)
        {
            // maxCount 1 ends the window enumeration at the first screenClass window owned by a
            // POWERPNT process.
            var shows = WindowHelpers.GetWindowHandles("POWERPNT", "screenClass", 1);
            var item = new AutoSuspendItem("SlideShow", "");
            if (shows.Count == 1 && items != null && !items.Contains(item))
            {
                items.Add(item);
            }
            return shows.Count == 1;
        }

        public static bool DetectWebcamOrMicrophone(List<AutoSuspendItem> items = null)
        {
            // A local list lets the return value report detection even when the caller collects no
            // items.
            if (items == null)
            {
                items = new List<AutoSuspendItem>();
            }

            // Registry errors are swallowed; the result then reflects whatever was collected
            // before the failure.
            try
            {
                using (RegistryKey baseKey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\microphone"))
                {
                    if (baseKey != null)
                    {
                        DetectBasedOnTimestamp("Microphone", baseKey, items);
                    }
                }
                using (RegistryKey baseKey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\webcam"))
                {
                    if (baseKey != null)
                    {
                        DetectBasedOnTimestamp("Webcam", baseKey, items);
                    }
                }
            }
            catch
            { }
            return items.Count > 0;
        }

        private static void DetectBasedOnTimestamp(string cause, RegistryKey key, List<AutoSuspendItem> items)
        {
            object lastUsedTimeStop;
            // Only a LastUsedTimeStop stored as a long with value 0 marks a use in progress; keys
            // without it, or with another type, add nothing but are still searched below.
            if ((lastUsedTimeStop = key.GetValue("LastUsedTimeStop")) is long value && value == 0)
            {
                // Packaged keys take the last path segment up to the first underscore without
                // "Microsoft.", e.g. "Microsoft.Foo_abc" gives "Foo"; NonPackaged keys take the
                // text after the last '#' without ".exe", e.g. "C:#Tools#app.exe" gives "app".
                string app = !key.Name.Contains(@"\NonPackaged\") ? key.Name.Split('\\').Last().Split('_').First().Replace("Microsoft.", "") : key.Name.Split('#').Last().Replace(".exe", "").Replace(".EXE", "");
                // A set Whitelist alone decides, admitting only listed apps; without one, any app
                // not on a set Blacklist counts. Both compare case-sensitively.
                if (Whitelist?.Contains(app, StringComparer.Ordinal) ?? !(Blacklist?.Contains(app, StringComparer.Ordinal) ?? false))
                {
                    var item = new AutoSuspendItem(cause, app);
                    if (!items.Contains(item))
                    {
                        items.Add(item);
                    }
                }
            }

            // Recursing through every subkey reaches the per-app entries under each capability
            // key; each subkey is disposed once its subtree is done.
            foreach (string subKeyName in key.GetSubKeyNames())
            {
                using (RegistryKey subKey = key.OpenSubKey(subKeyName))
                {
                    DetectBasedOnTimestamp(cause, subKey, items);
                }
            }

        }
    }

    /// <summary>
    /// Items is null when Action is Stop.
    /// </summary>
    public class AutoSuspendEventArgs : EventArgs
    {
        public AutoSuspendAction Action { get; }
        public List<AutoSuspendItem> Items { get; }

        public AutoSuspendEventArgs(AutoSuspendAction action, List<AutoSuspendItem> items = null)
        {
            Action = action;
            Items = items;
        }
    }

    public class AutoSuspendItem
    {
        public string App { get; private set; }
        public string Cause { get; private set; }

        public AutoSuspendItem(string cause, string app)
        {
            Cause = cause;
            App = app;
        }

        public override bool Equals(object obj)
        {
            return obj is AutoSuspendItem item &&
                   App == item.App &&
                   Cause == item.Cause;
        }

        /// <summary>
        /// Mixes both fields, matching Equals, so items with equal cause and app hash equally and
        /// List.Contains finds duplicates.
        /// </summary>
        public override int GetHashCode()
        {
            var hashCode = 80196460;
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(App);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Cause);
            return hashCode;
        }
    }
}
