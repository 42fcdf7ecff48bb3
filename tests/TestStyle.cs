using System.IO;
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Styles;

namespace Tests
{
    /// <summary>
    /// The customization's only style, "Test": its folder holds a template saved from a new deck
    /// and the files a test gives it, so a command that asks for the deck's style gets this one.
    /// </summary>
    public static class TestStyle
    {
        public static string Folder => Path.Combine(ProgramFolder.Customization, "Test");

        private static string StylesXml => Path.Combine(ProgramFolder.Customization, "Styles.xml");

        /// <summary>Installs the style with these files (path in the style's folder, content).</summary>
        public static void Install(Application app, params (string Name, byte[] Content)[] files)
        {
            Directory.CreateDirectory(Folder);
            var template = app.Presentations.Add();
            template.SaveAs(Path.Combine(Folder, "Test.pptx"));
            template.Close();
            foreach (var file in files)
            {
                var path = Path.Combine(Folder, file.Name);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllBytes(path, file.Content);
            }
            File.WriteAllText(StylesXml, "<rendavo><styles><style id=\"Test\" name=\"Test\" folder=\"Test\" layoutIndex=\"1\"><drawingarea left=\"30\" top=\"100\" width=\"900\" height=\"400\"/><layouts usePatterns=\"1\"><layout id=\"S\" pattern=\"^Title Slide$\"/><layout id=\"D\" pattern=\"^Title and Content$\"/></layouts><template name=\"Test\" file=\"Test.pptx\"/></style></styles></rendavo>");
            StyleManager.Initialize();
        }

        public static void Remove()
        {
            File.Delete(StylesXml);
            Directory.Delete(Folder, true);
            StyleManager.Initialize();
        }
    }
}
