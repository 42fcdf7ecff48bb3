using System.Security.Principal;

namespace telteZo.Helpers
{
    public static class ProcessHelpers
    {
        /// <summary>
        /// The integrity level the current process runs at: System, High (elevated) or Medium.
        /// </summary>
        public static string GetIntegrityLevel()
        {
            using (var identity = WindowsIdentity.GetCurrent())
            {
                if (identity.IsSystem)
                {
                    return "System";
                }

                return new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator) ? "High" : "Medium";
            }
        }
    }
}
