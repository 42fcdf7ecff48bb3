// Stands in for DevExpress.XtraEditors.ViewInfo.TextEditViewInfo: where a text editor puts its text box.
using System.Drawing;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.ViewInfo
{
    public class TextEditViewInfo : BaseEditViewInfo
    {
        public TextEditViewInfo(RepositoryItem item) : base(item) { }

        protected virtual Rectangle CalcMaskBoxRect(Rectangle content, ref Rectangle contextImageBounds)
        {
            return content;
        }

        /// <summary>The text box area inside the given content bounds.</summary>
        public Rectangle MaskBoxRect(Rectangle content)
        {
            var image = Rectangle.Empty;
            return CalcMaskBoxRect(content, ref image);
        }

        public Rectangle Bounds { get; set; }

        public Rectangle GetTextBounds() => MaskBoxRect(Bounds);
    }
}
