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
        public int Character { get => chars[0].BulletChar; set { foreach (var c in chars) { c.BulletChar = value; c.BulletType = MsoBulletType.msoBulletUnnumbered; } } }
    }
}
