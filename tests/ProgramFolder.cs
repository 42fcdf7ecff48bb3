using System;
using System.IO;
using telteZo.Core;

namespace Tests
{
    /// <summary>
    /// One install for every test of the add-in's code, whose settings and paths are statics read
    /// once: Program.xml beside the tests points the user, temp, log and customization folders into
    /// one temporary folder and sets the sync to a network share, a local folder standing for it.
    /// The program builds Windows paths, so the folders are written with '\' (MONO_IOMAP maps them).
    /// </summary>
    public static class ProgramFolder
    {
        public static readonly string Root = Path.Combine(Path.GetTempPath(), "telteZoTests_" + Guid.NewGuid().ToString("N"));

        public static string Customization => Path.Combine(Root, "Customization");

        public static string Server => Path.Combine(Root, "Server");

        static ProgramFolder()
        {
            AppDomain.CurrentDomain.ProcessExit += (s, e) =>
            {
                File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Program.xml"));
                try { Directory.Delete(Root, true); } catch (IOException) { }
            };
        }

        public static string Windows(string path) => path.Replace('/', '\\');

        /// <summary>
        /// Writes Program.xml with the folders and the given extra setting elements, then loads the
        /// settings again.
        /// </summary>
        public static void Write(string settings)
        {
            Directory.CreateDirectory(Root);
            File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Program.xml"), "<rendavo>" +
                $"<setting name=\"userPath\" value=\"{Windows(Root)}\\User\\\"/>" +
                $"<setting name=\"tempPath\" value=\"{Windows(Root)}\\Temp\\\"/>" +
                $"<setting name=\"logsPath\" value=\"{Windows(Root)}\\Logs\\\"/>" +
                $"<setting name=\"customizationPath\" value=\"{Windows(Customization)}\"/>" +
                "<setting name=\"sync\" value=\"2\"/>" +
                $"<setting name=\"syncAddress\" value=\"{Server}\"/>" +
                // Automatic backups go into the test folder; the fresh start asks nothing.
                $"<setting name=\"autoBackupPath\" value=\"{Windows(Root)}\\Backup\"/>" +
                "<setting name=\"autoBackupReviewSettings\" value=\"false\"/>" +
                settings + "</rendavo>");
            Settings.Initialize(true);
        }

        /// <summary>Written when the tests are loaded, before any test reads a folder.</summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void WriteAtLoad() => Write("");
    }
}

namespace System.Runtime.CompilerServices
{
    /// <summary>The compiler's marker of a module initializer, which net48 does not hold.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}
