using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Alphaleonis.Win32.Filesystem;
using Microsoft.Office.Core;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace brivaNor
{
    public partial class Sync
    {
        /// <summary>
        /// A .ppam that the running PowerPoint has loaded can't be overwritten: it is unloaded
        /// there, replaced and loaded again (the caller has macros disabled meanwhile, so loading
        /// runs none of them). When that fails the user is told that the add-in stays pending, and
        /// the next sync tries again.
        /// </summary>
        bool TryInstallAddIn(string sourceFile, string targetFile)
        {
            try
            {
                PowerPoint.AddIn addIn = FindLoadedAddIn(targetFile);
                if (addIn != null)
                {
                    addIn.Loaded = MsoTriState.msoFalse;
                }

                try
                {
                    File.Copy(sourceFile, targetFile, true);
                    Utilities.Log($"{targetFile} installed");
                    return true;
                }
                finally
                {
                    if (addIn != null)
                    {
                        addIn.Loaded = MsoTriState.msoTrue;
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.Log(targetFile, ex);
                System.Windows.Forms.MessageBox.Show(string.Format(Utilities.GetResourceString("PendingAddin"), Path.GetFileName(targetFile)), "Contoso Sync", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                return false;
            }
        }

        static PowerPoint.AddIn FindLoadedAddIn(string fullName)
        {
            if (!Utilities.IsPowerPointRunning())
            {
                return null;
            }

            var app = (PowerPoint.Application)Marshal.GetActiveObject("PowerPoint.Application");
            foreach (PowerPoint.AddIn addIn in app.AddIns)
            {
                if (addIn.FullName.Equals(fullName, StringComparison.OrdinalIgnoreCase) && addIn.Loaded == MsoTriState.msoTrue)
                {
                    return addIn;
                }
            }

            return null;
        }
    }
}
