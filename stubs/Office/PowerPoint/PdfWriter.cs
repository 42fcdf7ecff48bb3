// Stand-in for PowerPoint's PDF export: one page per slide, each the slide's picture (see SlideRenderer) as a JPEG image.
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Text;

namespace Microsoft.Office.Interop.PowerPoint
{
    public static class PdfWriter
    {
        public static void Write(Presentation pres, IEnumerable<Slide> slides, string fileName)
        {
            var ps = pres.PageSetup;
            var pages = new List<byte[]>();
            foreach (var slide in slides)
            {
                string png = Path.GetTempFileName();
                try
                {
                    SlideRenderer.Export(slide, slide.Shapes.Items, png, 0, 0);
                    using (var img = Image.FromFile(png))
                    using (var jpg = new MemoryStream())
                    {
                        img.Save(jpg, ImageFormat.Jpeg);
                        pages.Add(jpg.ToArray());
                    }
                }
                finally
                {
                    File.Delete(png);
                }
            }
            int w = (int)(ps.SlideWidth * 96 / 72), h = (int)(ps.SlideHeight * 96 / 72);
            string W = ps.SlideWidth.ToString(CultureInfo.InvariantCulture), H = ps.SlideHeight.ToString(CultureInfo.InvariantCulture);
            using (var f = new FileStream(fileName, FileMode.Create))
            {
                var offsets = new List<long>();
                void Raw(string s) { var b = Encoding.ASCII.GetBytes(s); f.Write(b, 0, b.Length); }
                void Obj(string body, byte[] stream = null)
                {
                    offsets.Add(f.Position);
                    Raw(offsets.Count + " 0 obj\n" + body);
                    if (stream != null)
                    {
                        Raw("stream\n");
                        f.Write(stream, 0, stream.Length);
                        Raw("\nendstream");
                    }
                    Raw("\nendobj\n");
                }
                Raw("%PDF-1.4\n");
                // objects: 1 catalog, 2 pages, then per page: page, contents, image
                var kids = new StringBuilder();
                for (int i = 0; i < pages.Count; i++)
                    kids.Append(3 + i * 3).Append(" 0 R ");
                Obj("<< /Type /Catalog /Pages 2 0 R >>");
                Obj("<< /Type /Pages /Kids [" + kids + "] /Count " + pages.Count + " >>");
                for (int i = 0; i < pages.Count; i++)
                {
                    int page = 3 + i * 3;
                    var content = Encoding.ASCII.GetBytes("q " + W + " 0 0 " + H + " 0 0 cm /Im0 Do Q");
                    Obj("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 " + W + " " + H + "] /Contents " + (page + 1) + " 0 R /Resources << /XObject << /Im0 " + (page + 2) + " 0 R >> >> >>");
                    Obj("<< /Length " + content.Length + " >>\n", content);
                    Obj("<< /Type /XObject /Subtype /Image /Width " + w + " /Height " + h + " /ColorSpace /DeviceRGB /BitsPerComponent 8 /Filter /DCTDecode /Length " + pages[i].Length + " >>\n", pages[i]);
                }
                long xref = f.Position;
                Raw("xref\n0 " + (offsets.Count + 1) + "\n0000000000 65535 f \n");
                foreach (var o in offsets)
                    Raw(o.ToString("D10") + " 00000 n \n");
                Raw("trailer\n<< /Size " + (offsets.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
            }
        }
    }
}
