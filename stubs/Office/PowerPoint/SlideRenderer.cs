// Stand-in for PowerPoint's picture export: draws shapes as their outlines, fills and text into a PNG.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public static class SlideRenderer
    {
        public static void Export(Slide slide, IEnumerable<Shape> shapes, string fileName, int width, int height)
        {
            var ps = slide.Presentation.PageSetup;
            if (width <= 0) width = (int)(ps.SlideWidth * 96 / 72);
            if (height <= 0) height = (int)(ps.SlideHeight * 96 / 72);
            using (var bmp = new Bitmap(width, height))
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                g.ScaleTransform(width / ps.SlideWidth, height / ps.SlideHeight);
                // Only the given shapes are drawn; PowerPoint's export also shows the background
                // and the layout and master shapes.
                foreach (var s in shapes)
                    Draw(g, s, slide.ThemeColorScheme);
                using (var stream = System.IO.File.Create(fileName)) bmp.Save(stream, ImageFormat.Png); // a stream: the path is mapped as any other file's
            }
        }

        private static Color ColorOf(ColorState c, ThemeColorScheme theme)
        {
            int rgb = c.Theme != MsoThemeColorIndex.msoNotThemeColor && theme != null ? theme.RgbOf(c.Theme) : c.Rgb;
            return Color.FromArgb(rgb & 0xFF, (rgb >> 8) & 0xFF, (rgb >> 16) & 0xFF);
        }

        /// <summary>Draws one shape (groups by their members) in slide points.</summary>
        public static void Draw(Graphics g, Shape s, ThemeColorScheme theme)
        {
            if (s.Visible == MsoTriState.msoFalse)
                return;
            if (s.Children != null)
            {
                foreach (var c in s.Children)
                    Draw(g, c, theme);
                return;
            }
            var state = g.Save();
            var rect = new RectangleF(s.Left, s.Top, Math.Max(s.Width, 0.1f), Math.Max(s.Height, 0.1f));
            g.TranslateTransform(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
            g.RotateTransform(s.Rotation);
            g.TranslateTransform(-rect.X - rect.Width / 2, -rect.Y - rect.Height / 2);
            using (var path = new GraphicsPath())
            {
                // Only lines and ovals keep their outline; every other autoshape is drawn as its
                // bounding rectangle, unlike PowerPoint.
                if (s.Type == MsoShapeType.msoLine)
                    path.AddLine(s.HorizontalFlip == MsoTriState.msoTrue ? rect.Right : rect.Left, s.VerticalFlip == MsoTriState.msoTrue ? rect.Bottom : rect.Top,
                        s.HorizontalFlip == MsoTriState.msoTrue ? rect.Left : rect.Right, s.VerticalFlip == MsoTriState.msoTrue ? rect.Top : rect.Bottom);
                else if (s.AutoShapeType == MsoAutoShapeType.msoShapeOval)
                    path.AddEllipse(rect);
                else
                    path.AddRectangle(rect);
                if (s.Fill.Visible != MsoTriState.msoFalse && s.Type != MsoShapeType.msoLine)
                    using (var b = new SolidBrush(Color.FromArgb((int)(255 * (1 - s.Fill.Transparency)), ColorOf(s.Fill.ForeColor.State, theme))))
                        g.FillPath(b, path);
                if (s.Line.Visible != MsoTriState.msoFalse || s.Type == MsoShapeType.msoTable)
                    using (var p = new Pen(ColorOf(s.Line.ForeColor.State, theme), Math.Max(s.Line.Weight, 0.5f)))
                        g.DrawPath(p, path);
            }
            if (s.Table != null)
            {
                float y = rect.Top;
                for (int r = 0; r < s.Table.Grid.Count; r++)
                {
                    float x = rect.Left;
                    for (int c = 0; c < s.Table.ColumnWidths.Count; c++)
                    {
                        var cell = new RectangleF(x, y, s.Table.ColumnWidths[c], s.Table.RowHeights[r]);
                        g.DrawRectangle(Pens.Gray, cell.X, cell.Y, cell.Width, cell.Height);
                        DrawText(g, s.Table.Grid[r][c].Shape.TextStore, cell, theme);
                        x += s.Table.ColumnWidths[c];
                    }
                    y += s.Table.RowHeights[r];
                }
            }
            else
                DrawText(g, s.TextStore, rect, theme);
            g.Restore(state);
        }

        private static void DrawText(Graphics g, TextStore t, RectangleF rect, ThemeColorScheme theme)
        {
            if (t.Length == 0)
                return;
            // All the text takes the first run's format, while PowerPoint draws each run in its
            // own.
            var f = t.Formats[0];
            var style = (f.Bold ? FontStyle.Bold : 0) | (f.Italic ? FontStyle.Italic : 0) | (f.Underline ? FontStyle.Underline : 0);
            using (var font = new System.Drawing.Font(f.Name, Math.Max(f.Size, 1), style, GraphicsUnit.Point))
            using (var brush = new SolidBrush(ColorOf(f.Color, theme)))
            using (var fmt = new StringFormat())
            {
                fmt.Alignment = f.Alignment == MsoParagraphAlignment.msoAlignCenter ? StringAlignment.Center : f.Alignment == MsoParagraphAlignment.msoAlignRight ? StringAlignment.Far : StringAlignment.Near;
                fmt.LineAlignment = t.VerticalAnchor == MsoVerticalAnchor.msoAnchorMiddle ? StringAlignment.Center : t.VerticalAnchor == MsoVerticalAnchor.msoAnchorBottom ? StringAlignment.Far : StringAlignment.Near;
                var inner = new RectangleF(rect.X + t.MarginLeft, rect.Y + t.MarginTop, Math.Max(rect.Width - t.MarginLeft - t.MarginRight, 1), Math.Max(rect.Height - t.MarginTop - t.MarginBottom, 1));
                // Graphics is scaled to points, so the font's point size maps one to one.
                g.DrawString(t.Text.ToString().Replace('\r', '\n').Replace('\v', '\n'), font, brush, inner, fmt);
            }
        }
    }
}
