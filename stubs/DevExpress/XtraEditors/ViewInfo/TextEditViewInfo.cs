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

        public Rectangle Bounds { get; set; }

        /// <summary>The text box area inside the editor's bounds.</summary>
        public Rectangle MaskBoxRect
        {
            get
            {
                var image = Rectangle.Empty;
                return CalcMaskBoxRect(Bounds, ref image);
            }
        }

        public Rectangle GetTextBounds() => MaskBoxRect;
    }
}
