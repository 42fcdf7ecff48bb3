using Microsoft.Office.Interop.PowerPoint;

namespace telteZo.Helpers
{
    public static partial class PowerPointHelpers
    {
        // Thumbnail sheets hold one slot per display scaling in percent, as the 96, 120, 144
        // and 192 DPI images of the resources do.
        private static readonly int[] scalings = { 100, 125, 150, 200 };

        private static int numberOfUndos;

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
