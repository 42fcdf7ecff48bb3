using System.Runtime.InteropServices;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Helpers;

namespace telteZo.Modules.SetLanguage
{
    /// <summary>
    /// Sets the proofing language of texts.
    /// </summary>
    public class SetLanguage : Module
    {
        /// <summary>
        /// Gives all texts of the slides, masters and layouts the default language of the
        /// presentation, so that texts taken over from a template are checked in that language.
        /// </summary>
        public static void CheckDefaultLanguage(Microsoft.Office.Interop.PowerPoint.Presentation presentation)
        {
            int languageId = (int)presentation.DefaultLanguageID;

            Slides slides = presentation.Slides;
            foreach (Slide slide in slides)
            {
                Iterate(slide.Shapes, languageId);
                Marshal.ReleaseComObject(slide);
            }
            Marshal.ReleaseComObject(slides);

            Designs designs = presentation.Designs;
            foreach (Design design in designs)
            {
                Master master = design.SlideMaster;
                Iterate(master.Shapes, languageId);
                CustomLayouts layouts = master.CustomLayouts;
                foreach (CustomLayout layout in layouts)
                {
                    Iterate(layout.Shapes, languageId);
                    Marshal.ReleaseComObject(layout);
                }
                Marshal.ReleaseComObject(layouts);
                Marshal.ReleaseComObject(master);
                Marshal.ReleaseComObject(design);
            }
            Marshal.ReleaseComObject(designs);
        }

        /// <summary>
        /// Sets the language of the texts of the shapes, of their group members and table cells.
        /// </summary>
        public static void Iterate(Shapes shapes, int languageId)
        {
            foreach (Shape shp in shapes.GetAllShapes())
            {
                if (PowerPointHelpers.IsTable(shp))
                {
                    Table table = shp.Table;
                    for (int row = 1; row <= table.Rows.Count; row++)
                    {
                        for (int col = 1; col <= table.Columns.Count; col++)
                            SetTextLanguage(table.Cell(row, col).Shape, languageId);
                    }
                    Marshal.ReleaseComObject(table);
                }
                else if (!PowerPointHelpers.IsGroup(shp))
                {
                    SetTextLanguage(shp, languageId);
                }
                Marshal.ReleaseComObject(shp);
            }
        }

        private static void SetTextLanguage(Shape shp, int languageId)
        {
            if (!PowerPointHelpers.HasTextFrame(shp))
                return;

            Microsoft.Office.Interop.PowerPoint.TextFrame2 textFrame = shp.TextFrame2;
            TextRange2 textRange = textFrame.TextRange;
            textRange.LanguageID = (MsoLanguageID)languageId;
            Marshal.ReleaseComObject(textRange);
            Marshal.ReleaseComObject(textFrame);
        }
    }
}
