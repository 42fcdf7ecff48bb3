// Stand-in for Microsoft.Office.Interop.PowerPoint.BulletFormat.
using System.Collections.Generic;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class BulletFormat
    {
        private readonly IList<CharFormat> chars;

        internal BulletFormat(IList<CharFormat> chars) { this.chars = chars; }

        public PpBulletType Type
        {
            get => chars[0].BulletType == MsoBulletType.msoBulletNumbered ? PpBulletType.ppBulletNumbered : chars[0].BulletType == MsoBulletType.msoBulletUnnumbered ? PpBulletType.ppBulletUnnumbered : PpBulletType.ppBulletNone;
            set { foreach (var c in chars) c.BulletType = value == PpBulletType.ppBulletNumbered ? MsoBulletType.msoBulletNumbered : value == PpBulletType.ppBulletUnnumbered ? MsoBulletType.msoBulletUnnumbered : MsoBulletType.msoBulletNone; }
        }

        public MsoTriState Visible
        {
            get => chars[0].BulletType != MsoBulletType.msoBulletNone ? MsoTriState.msoTrue : MsoTriState.msoFalse;
            set { foreach (var c in chars) c.BulletType = value == MsoTriState.msoTrue ? (c.BulletType == MsoBulletType.msoBulletNone ? MsoBulletType.msoBulletUnnumbered : c.BulletType) : MsoBulletType.msoBulletNone; }
        }

        public MsoTriState UseTextColor { get => chars[0].BulletUseTextColor ? MsoTriState.msoTrue : MsoTriState.msoFalse; set { foreach (var c in chars) c.BulletUseTextColor = value == MsoTriState.msoTrue; } }
        public MsoTriState UseTextFont { get => chars[0].BulletUseTextFont ? MsoTriState.msoTrue : MsoTriState.msoFalse; set { foreach (var c in chars) c.BulletUseTextFont = value == MsoTriState.msoTrue; } }
        public float RelativeSize { get => chars[0].BulletRelativeSize; set { foreach (var c in chars) c.BulletRelativeSize = value; } }
        public Font Font => new Font(chars, true);
        public MsoNumberedBulletStyle Style { get => chars[0].BulletStyle; set { foreach (var c in chars) { c.BulletStyle = value; c.BulletType = MsoBulletType.msoBulletNumbered; } } }
        public int Character { get => chars[0].BulletChar; set { foreach (var c in chars) c.BulletChar = value; } }
    }
}
