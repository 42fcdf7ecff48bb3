/*
 * Captures one PowerPoint paragraph as a text range together with its bullet settings, indents and
 * runs, so the bullets can later be written back onto the live text. The constructor reads the
 * paragraph format twice. One copy is an OfficeParagraphFormat kept for RestoreBullets; the other
 * comes through temporary COM objects that supply BulletType and the indents and are released at
 * once. RestoreBullets writes the saved settings to the live range. Dispose disposes the format
 * wrapper, each run and then the base range.
 */
namespace telteZo.Modules.DesignChecker.Model
{
    #region Using Directives

    using Microsoft.Office.Core;
    using Microsoft.Office.Interop.PowerPoint;
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    #endregion

    public class OfficeParagraph : OfficeTextRange, IDisposable
    {
        #region Public Properties

        public List<OfficeTextRange> Runs { get; private set; }

        public OfficeParagraphFormat ParagraphFormat { get; private set; }

        public MsoBulletType BulletType { get; private set; }

        public int IndentLevel { get; private set; }

        public float FirstLineIndent { get; private set; }

        public float LeftIndent { get; private set; }

        #endregion Public Properties

        public OfficeParagraph(TextRange2 tr, bool isTitle = false, Microsoft.Office.Interop.PowerPoint.Shape tableShape = null)
            : base(tr, isTitle, tableShape, true)
        {
            this.ParagraphFormat = new OfficeParagraphFormat(tr.ParagraphFormat);

            ParagraphFormat2 pf = tr.ParagraphFormat;
            BulletFormat2 bullet = pf.Bullet;
            this.BulletType = bullet.Type;
            this.FirstLineIndent = pf.FirstLineIndent;
            this.LeftIndent = pf.LeftIndent;
            this.IndentLevel = pf.IndentLevel;
            Marshal.ReleaseComObject(bullet);
            Marshal.ReleaseComObject(pf);

            this.Runs = new List<OfficeTextRange>();
            // Each run becomes its own OfficeTextRange with the same title and table arguments;
            // this paragraph owns the list and disposes it.
            foreach (TextRange2 run in tr.get_Runs(-1, -1))
            {
                this.Runs.Add(new OfficeTextRange(run, isTitle, tableShape, true));
            }
        }

        public void RestoreBullets()
        {
            // Only unnumbered bullets are restored; any other bullet type leaves the text
            // unchanged.
            if (this.BulletType == MsoBulletType.msoBulletUnnumbered)
            {
                var pf = this.ParagraphFormat;
                var ob = pf.Bullet;

                ParagraphFormat2 oPf = this.TextRange.ParagraphFormat;
                BulletFormat2 oBullet = oPf.Bullet;

                oPf.IndentLevel = pf.IndentLevel;
                oBullet.Character = ob.Character;
                oBullet.UseTextColor = ob.UseTextColor;
                oBullet.UseTextFont = ob.UseTextFont;

                // The bullet font is fetched only when the bullet uses its own color or font; a
                // bullet that follows the text for both needs no font writes.
                if (ob.UseTextColor == MsoTriState.msoFalse || ob.UseTextFont == MsoTriState.msoFalse)
                {
                    var ofBullet = ob.Font;
                    var font = oBullet.Font;

                    if (ob.UseTextFont == MsoTriState.msoFalse)
                    {
                        font.Name = ofBullet.Name;
                    }

                    if (ob.UseTextColor == MsoTriState.msoFalse)
                    {
                        var f = font.Fill;
                        var c = f.ForeColor;
                        // Applies the saved bullet color to the live bullet font's fill color,
                        // then releases the temporary fill and color objects.
                        ofBullet.Fill.ForeColor.Apply(c);
                        Marshal.ReleaseComObject(c);
                        Marshal.ReleaseComObject(f);
                    }

                    Marshal.ReleaseComObject(font);
                }
                oBullet.RelativeSize = ob.RelativeSize;
                oPf.LeftIndent = pf.LeftIndent;
                oPf.FirstLineIndent = pf.FirstLineIndent;

                Marshal.ReleaseComObject(oBullet);
                Marshal.ReleaseComObject(oPf);
            }
        }

        public override void Dispose()
        {
            if (this.ParagraphFormat != null)
            {
                this.ParagraphFormat.Dispose();
            }

            if (this.Runs != null)
            {
                // Each run was built in the constructor and holds its own text range, so each is
                // disposed separately.
                foreach (var tr in Runs)
                {
                    tr.Dispose();
                }
            }

            // The base is disposed last, after the objects built from its range.
            base.Dispose();
        }
    }
}
