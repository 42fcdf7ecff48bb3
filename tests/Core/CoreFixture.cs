using System;
using System.IO;
using telteZo.Core;
using Xunit;

namespace Tests.Core
{
    /// <summary>
    /// One program folder for all Core tests: Program.xml beside the test assembly points the user
    /// folder at a fresh temporary folder, so User.xml is written there.
    /// </summary>
    public class CoreFixture : IDisposable
    {
        public string UserFolder { get; } = Path.Combine(Path.GetTempPath(), "telteZoTests_" + Guid.NewGuid().ToString("N"));

        private static string ProgramXml => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Program.xml");

        public CoreFixture()
        {
            Directory.CreateDirectory(UserFolder);
            WriteProgramXml("");
        }

        /// <summary>
        /// Writes Program.xml with the user folder and the given extra setting elements, then loads
        /// the settings again.
        /// </summary>
        public void WriteProgramXml(string settings)
        {
            File.WriteAllText(ProgramXml,
                $"<rendavo><setting name=\"userPath\" value=\"{UserFolder}/\"/>{settings}</rendavo>");
            Settings.Initialize(true);
        }

        public void Dispose()
        {
            File.Delete(ProgramXml);
            Directory.Delete(UserFolder, true);
        }
    }

    [CollectionDefinition("Core")]
    public class CoreCollection : ICollectionFixture<CoreFixture>
    {
    }
}
