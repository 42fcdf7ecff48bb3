using System;
using System.IO;
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Styles;

namespace Tests.PresentationCommands
{
    /// <summary>
    /// A customization with styles in their plainest form (Styles.xml, one folder and template
    /// deck per style; "G" is generic, the quick customization wizard's base, its sample deck
    /// its template); removed again on dispose.
    /// </summary>
    public sealed class StyleFolder : IDisposable
    {
        private static string Xml => Path.Combine(ProgramFolder.Customization, StyleManager.STYLES_XML);

        public StyleFolder(Application app, params string[] ids)
        {
            var xml = "<rendavo><styles>";
            foreach (var id in ids)
            {
                Directory.CreateDirectory(Path.Combine(ProgramFolder.Customization, id));
                var deck = app.Presentations.Add(Microsoft.Office.Core.MsoTriState.msoFalse);
                deck.Slides.AddSlide(1, deck.SlideMaster.CustomLayouts[1]);
                deck.Tags.Add("RENDAVO_STYLE_ID", id);
                PresentationFile.Save(deck, Path.Combine(ProgramFolder.Customization, id, id + ".pptx"));
                if (id == "G")
                {
                    // The generic style's sample deck, among its elements: a slide of two shapes.
                    deck.Slides[1].Shapes.AddShape(Microsoft.Office.Core.MsoAutoShapeType.msoShapeRectangle, 10, 10, 50, 50);
                    deck.Slides[1].Shapes.AddShape(Microsoft.Office.Core.MsoAutoShapeType.msoShapeOval, 70, 10, 50, 50);
                    Directory.CreateDirectory(Path.Combine(ProgramFolder.Customization, id, "ElementWizard"));
                    PresentationFile.Save(deck, Path.Combine(ProgramFolder.Customization, id, "ElementWizard", id + ".pptx"));
                }
                deck.Close();
                xml += $"<style id=\"{id}\" name=\"Style {id}\" layoutIndex=\"1\"" + (id == "G" ? " generic=\"G.pptx:1\"" : "") + $"><template name=\"Deck {id}\" file=\"{id}.pptx\"/></style>";
            }
            File.WriteAllText(Xml, xml + "</styles></rendavo>");
            StyleManager.Initialize();
        }

        public static string Template(string id) => Path.Combine(ProgramFolder.Customization, id, id + ".pptx");

        public void Dispose()
        {
            File.Delete(Xml);
            StyleManager.Initialize();
        }
    }
}
