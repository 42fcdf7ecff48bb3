// Stand-in for Microsoft.Office.Core.BulletFormat2.
using System.Collections.Generic;

namespace Microsoft.Office.Core
{
    public class BulletFormat2
    {
        private readonly IList<CharFormat> chars;

        internal BulletFormat2(IList<CharFormat> chars) { this.chars = chars; }

        public MsoBulletType Type { get => chars[0].BulletType; set { foreach (var c in chars) c.BulletType = value; } }
        public MsoTriState Visible
        {
            get => chars[0].BulletType != MsoBulletType.msoBulletNone ? MsoTriState.msoTrue : MsoTriState.msoFalse;
            set { foreach (var c in chars) c.BulletType = value == MsoTriState.msoTrue ? (c.BulletType == MsoBulletType.msoBulletNone ? MsoBulletType.msoBulletUnnumbered : c.BulletType) : MsoBulletType.msoBulletNone; }
        }
        public MsoTriState UseTextColor { get => chars[0].BulletUseTextColor ? MsoTriState.msoTrue : MsoTriState.msoFalse; set { foreach (var c in chars) c.BulletUseTextColor = value == MsoTriState.msoTrue; } }
        public MsoTriState UseTextFont { get => chars[0].BulletUseTextFont ? MsoTriState.msoTrue : MsoTriState.msoFalse; set { foreach (var c in chars) c.BulletUseTextFont = value == MsoTriState.msoTrue; } }
        public float RelativeSize { get => chars[0].BulletRelativeSize; set { foreach (var c in chars) c.BulletRelativeSize = value; } }
        public Font2 Font => new Font2(chars, true);
        public MsoNumberedBulletStyle Style { get => chars[0].BulletStyle; set { foreach (var c in chars) { c.BulletStyle = value; c.BulletType = MsoBulletType.msoBulletNumbered; } } }
        public int StartValue { get => chars[0].BulletStartValue; set { foreach (var c in chars) c.BulletStartValue = value; } }

        /// <summary>
        /// FileName is ignored and only the type changes; Office loads the bullet picture from the
        /// file.
        /// </summary>
        public void Picture(string FileName)
        {
            foreach (var c in chars)
                c.BulletType = MsoBulletType.msoBulletPicture;
        }

        public int Character { get => chars[0].BulletChar; set { foreach (var c in chars) { c.BulletChar = value; c.BulletType = MsoBulletType.msoBulletUnnumbered; } } }
    }
}
