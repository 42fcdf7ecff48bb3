using System;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;

namespace telteZo.Helpers
{
    public static class OsHelpers
    {
        /// <summary>
        /// Whether User Account Control is at its default level (notify only when apps try to
        /// make changes, on the secure desktop). A missing policy key counts as default.
        /// </summary>
        public static bool IsDefaultUACLevel()
        {
            try
            {
                using (var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Policies\System"))
                {
                    if (key == null)
                    {
                        return true;
                    }

                    return Convert.ToInt32(key.GetValue("ConsentPromptBehaviorAdmin", 5)) == 5
                        && Convert.ToInt32(key.GetValue("PromptOnSecureDesktop", 1)) == 1;
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
                return true;
            }
        }

        public static bool IsArabicInputLanguageInstalled()
        {
            try
            {
                return InputLanguage.InstalledInputLanguages.Cast<InputLanguage>()
                    .Any(language => language.Culture.TwoLetterISOLanguageName == "ar");
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
                return false;
            }
        }
    }
}
