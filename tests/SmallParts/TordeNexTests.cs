using System.IO;
using Xunit;

namespace Tests.SmallParts
{
    /// <summary>The font installer is started by the add-in as tordeNex.exe "&lt;fontsFolder&gt;".</summary>
    public class TordeNexTests
    {
        [Fact]
        public void MissingFontFolderIsLogged()
        {
            using (var runner = new ExeRunner())
            {
                var folder = Path.Combine(runner.Temp, "no fonts");
                // The folder name contains a space, so it is quoted to arrive as one argument.
                var process = runner.Start("tordeNex.exe", $"\"{folder}\"");
                Assert.True(process.WaitForExit(30000));
                // The log lands in the exe's temp folder, which here is the runner's folder.
                Assert.Contains($"Folder '{folder}' not found.", runner.ReadTemp("tordeNex_log.txt"));
            }
        }
    }
}
