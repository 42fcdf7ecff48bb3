/*
 * Menu renderer that draws each item's text in the font named by the XmlElement in its Tag, with
 * bold and italic taken from attributes and the size left unchanged.
 */
using System.Drawing;
using System.Xml;
using System.Windows.Forms;

namespace telteZo.Controls
{
    public class TaskPaneToolStripFontRenderer : TaskPaneToolStripRenderer
    {
        #region Overrides

        protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
        {
            // Every item drawn by this renderer must carry an XmlElement in Tag for this cast.
            XmlElement font = (XmlElement)e.Item.Tag;
            FontStyle fontStyle = FontStyle.Regular;
            if (Helpers.FileHelpers.ParseBool(font.GetAttribute("bold")))
                fontStyle |= FontStyle.Bold;
            if (Helpers.FileHelpers.ParseBool(font.GetAttribute("italic")))
                fontStyle |= FontStyle.Italic;
            e.TextFont = new Font(font.GetAttribute("name"), e.TextFont.Size, fontStyle);

            base.OnRenderItemText(e);
        }

        #endregion
    }
}
