using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace telteZo.Helpers
{
    /// <summary>
    /// Finds the programs that hold a file open, through the Windows Restart Manager.
    /// </summary>
    public static class LockHelpers
    {
        private const int ERROR_MORE_DATA = 234;
        private const int CCH_RM_MAX_APP_NAME = 255;
        private const int CCH_RM_MAX_SVC_NAME = 63;

        [StructLayout(LayoutKind.Sequential)]
        private struct RM_UNIQUE_PROCESS
        {
            public int dwProcessId;
            public System.Runtime.InteropServices.ComTypes.FILETIME ProcessStartTime;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct RM_PROCESS_INFO
        {
            public RM_UNIQUE_PROCESS Process;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = CCH_RM_MAX_APP_NAME + 1)]
            public string strAppName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = CCH_RM_MAX_SVC_NAME + 1)]
            public string strServiceShortName;
            public int ApplicationType;
            public uint AppStatus;
            public uint TSSessionId;
            [MarshalAs(UnmanagedType.Bool)]
            public bool bRestartable;
        }

        [DllImport("rstrtmgr.dll", CharSet = CharSet.Unicode)]
        private static extern int RmStartSession(out uint pSessionHandle, int dwSessionFlags, string strSessionKey);

        [DllImport("rstrtmgr.dll")]
        private static extern int RmEndSession(uint pSessionHandle);

        [DllImport("rstrtmgr.dll", CharSet = CharSet.Unicode)]
        private static extern int RmRegisterResources(uint pSessionHandle, uint nFiles, string[] rgsFilenames, uint nApplications, RM_UNIQUE_PROCESS[] rgApplications, uint nServices, string[] rgsServiceNames);

        [DllImport("rstrtmgr.dll")]
        private static extern int RmGetList(uint dwSessionHandle, out uint pnProcInfoNeeded, ref uint pnProcInfo, [In, Out] RM_PROCESS_INFO[] rgAffectedApps, ref uint lpdwRebootReasons);

        /// <summary>
        /// The names of the applications that have <paramref name="path"/> open.
        /// </summary>
        public static List<string> FindLockers(string path)
        {
            var lockers = new List<string>();
            var result = RmStartSession(out var handle, 0, Guid.NewGuid().ToString());
            if (result != 0)
            {
                throw new ExternalException("RmStartSession failed", result);
            }

            try
            {
                result = RmRegisterResources(handle, 1, new[] { path }, 0, null, 0, null);
                if (result != 0)
                {
                    throw new ExternalException("RmRegisterResources failed", result);
                }

                uint needed, count = 0, reasons = 0;
                result = RmGetList(handle, out needed, ref count, null, ref reasons);
                if (result == ERROR_MORE_DATA)
                {
                    var infos = new RM_PROCESS_INFO[needed];
                    count = needed;
                    result = RmGetList(handle, out needed, ref count, infos, ref reasons);
                    for (var i = 0; result == 0 && i < count; i++)
                    {
                        lockers.Add(infos[i].strAppName);
                    }
                }

                if (result != 0)
                {
                    throw new ExternalException("RmGetList failed", result);
                }
            }
            finally
            {
                RmEndSession(handle);
            }

            return lockers;
        }
    }
}
