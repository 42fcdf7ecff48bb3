// Stand-in for the PowerPoint program's start: PowerPoint.exe <add-in assembly> <ProgId> [presentation file]
using System;
using System.IO;
using System.Windows.Forms;

namespace PowerPoint
{
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: PowerPoint.exe <add-in assembly> <ProgId> [presentation file]");
                return 2;
            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            var host = new HostForm();
            host.Start(Path.GetFullPath(args[0]), args[1], args.Length > 2 ? Path.GetFullPath(args[2]) : null);
            Application.Run(host);
            return 0;
        }
    }
}
