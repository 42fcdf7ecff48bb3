using Microsoft.Office.Interop.PowerPoint;

namespace telteZo.Helpers
{
    public static partial class PowerPointHelpers
    {
        /// <summary>
        /// Takes the host application at start-up and hooks the two events this class hands on.
        /// </summary>
        public static void Initialize(Application app)
        {
            PptApp = app;
            PptAppVersion = app.Version;
            CmdBars = app.CommandBars;
            CmdBars.OnUpdate += CmdBars_OnUpdate;
            PptApp.WindowSelectionChange += PptApp_WindowSelectionChange;
        }
    }
}
