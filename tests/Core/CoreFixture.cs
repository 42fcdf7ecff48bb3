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
        public string UserFolder { get; } = Path.Combine(ProgramFolder.Root, "User");

        public CoreFixture()
        {
            WriteProgramXml("");
        }

        /// <summary>
        /// Writes Program.xml with the user folder and the given extra setting elements, then loads
        /// the settings again.
        /// </summary>
        public void WriteProgramXml(string settings)
        {
            ProgramFolder.Write(settings);
        }

        public void Dispose()
        {
            ProgramFolder.Write("");
        }
    }

    [CollectionDefinition("Core")]
    public class CoreCollection : ICollectionFixture<CoreFixture>
    {
    }
}
