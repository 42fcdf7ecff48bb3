// Stand-in for Microsoft.Office.Interop.PowerPoint.Shapes: the shapes of a slide, layout or master in z-order.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Shapes : ComCollection<Shape>
    {
        internal int NextId = 2;

        internal Shapes(object owner) { Parent = owner; }

        internal Slide Slide => Parent as Slide;

        internal override string NameOf(Shape item) => item.Name;

        internal Shape Add(Shape s, int index = -1, bool keepId = false)
        {
            s.Owner = this;
            if (!keepId || s.Id <= 0)
                s.Id = NextId++;
            if (string.IsNullOrEmpty(s.Name))
                s.Name = s.DefaultName() + " " + (s.Id - 1);
            if (index < 0 || index > Items.Count)
                Items.Add(s);
            else
                Items.Insert(index, s);
            if (Slide != null)
                Slide.Presentation.Saved = MsoTriState.msoFalse;
            return s;
        }

        public Shape AddShape(MsoAutoShapeType Type, float Left, float Top, float Width, float Height)
        {
            var s = new Shape(MsoShapeType.msoAutoShape, Left, Top, Width, Height) { AutoShapeType = Type };
            if (Slide?.Presentation.DefaultShape is Shape d) { s.Fill.CopyFrom(d.Fill); s.Line.CopyFrom(d.Line); }
            return Add(s);
        }

        public Shape AddTextbox(MsoTextOrientation Orientation, float Left, float Top, float Width, float Height)
        {
            var s = new Shape(MsoShapeType.msoTextBox, Left, Top, Width, Height) { AutoShapeType = MsoAutoShapeType.msoShapeRectangle };
            s.Fill.Visible = MsoTriState.msoFalse;
            s.Line.Visible = MsoTriState.msoFalse;
            s.TextStore.WordWrap = MsoTriState.msoTrue;
            return Add(s);
        }

        public Shape AddLine(float BeginX, float BeginY, float EndX, float EndY)
        {
            var s = new Shape(MsoShapeType.msoLine, Math.Min(BeginX, EndX), Math.Min(BeginY, EndY), Math.Abs(EndX - BeginX), Math.Abs(EndY - BeginY));
            s.HorizontalFlip = EndX < BeginX ? MsoTriState.msoTrue : MsoTriState.msoFalse;
            s.VerticalFlip = EndY < BeginY ? MsoTriState.msoTrue : MsoTriState.msoFalse;
            s.Fill.Visible = MsoTriState.msoFalse;
            return Add(s);
        }

        public Shape AddConnector(MsoConnectorType Type, float BeginX, float BeginY, float EndX, float EndY)
        {
            var s = AddLine(BeginX, BeginY, EndX, EndY);
            s.Connector = MsoTriState.msoTrue;
            s.ConnectorType = Type;
            return s;
        }

        public Shape AddPicture(string FileName, MsoTriState LinkToFile, MsoTriState SaveWithDocument, float Left, float Top, float Width = -1, float Height = -1)
        {
            if (!System.IO.File.Exists(FileName))
                throw new System.Runtime.InteropServices.COMException("Shapes.AddPicture : The specified file wasn't found.");
            if (Width < 0 || Height < 0)
            {
                // The size of the image itself (an SVG's from its root element), in pixels at 96 dpi.
                System.Drawing.SizeF size;
                if (FileName.EndsWith(".svg", System.StringComparison.OrdinalIgnoreCase))
                {
                    var svg = new System.Xml.XmlDocument();
                    svg.Load(FileName);
                    size = new System.Drawing.SizeF(float.Parse(svg.DocumentElement.GetAttribute("width").Replace("px", ""), System.Globalization.CultureInfo.InvariantCulture), float.Parse(svg.DocumentElement.GetAttribute("height").Replace("px", ""), System.Globalization.CultureInfo.InvariantCulture));
                }
                else
                {
                    using (var stream = System.IO.File.OpenRead(FileName))
                    using (var img = System.Drawing.Image.FromStream(stream))
                        size = img.Size;
                }
                if (Width < 0) Width = size.Width * 72f / 96f;
                if (Height < 0) Height = size.Height * 72f / 96f;
            }
            var s = new Shape(MsoShapeType.msoPicture, Left, Top, Width, Height) { PictureFile = FileName };
            s.LockAspectRatio = MsoTriState.msoTrue;
            return Add(s);
        }

        public Shape AddPicture2(string FileName, MsoTriState LinkToFile, MsoTriState SaveWithDocument, float Left, float Top, float Width = -1, float Height = -1, int compress = -1)
        {
            return AddPicture(FileName, LinkToFile, SaveWithDocument, Left, Top, Width, Height);
        }

        public Shape AddTable(int NumRows, int NumColumns, float Left = -1, float Top = -1, float Width = -1, float Height = -1)
        {
            if (Width < 0) Width = 100 * NumColumns;
            if (Height < 0) Height = 30 * NumRows;
            if (Left < 0) Left = 20;
            if (Top < 0) Top = 20;
            var s = new Shape(MsoShapeType.msoTable, Left, Top, Width, Height);
            s.Table = new Table(s, NumRows, NumColumns);
            return Add(s);
        }

        public Shape AddChart(XlChartType Type = XlChartType.xlColumnClustered, float Left = -1, float Top = -1, float Width = -1, float Height = -1)
        {
            var s = new Shape(MsoShapeType.msoChart, Left < 0 ? 50 : Left, Top < 0 ? 50 : Top, Width < 0 ? 480 : Width, Height < 0 ? 300 : Height);
            s.Chart = new Chart(s, Type);
            return Add(s);
        }

        public Shape AddChart2(int Style = -1, XlChartType Type = XlChartType.xlColumnClustered, float Left = -1, float Top = -1, float Width = -1, float Height = -1, bool NewLayout = true)
        {
            return AddChart(Type, Left, Top, Width, Height);
        }

        public Shape AddPlaceholder(PpPlaceholderType Type, float Left = -1, float Top = -1, float Width = -1, float Height = -1)
        {
            var s = new Shape(MsoShapeType.msoPlaceholder, Left < 0 ? 36 : Left, Top < 0 ? 36 : Top, Width < 0 ? 648 : Width, Height < 0 ? 100 : Height);
            s.PlaceholderFormat = new PlaceholderFormat(Type);
            s.Fill.Visible = MsoTriState.msoFalse;
            s.Line.Visible = MsoTriState.msoFalse;
            return Add(s);
        }

        public FreeformBuilder BuildFreeform(MsoEditingType EditingType, float X1, float Y1)
        {
            return new FreeformBuilder(this, X1, Y1);
        }

        public ShapeRange Range(object Index = null)
        {
            if (Index == null)
                return new ShapeRange(Items);
            if (Index is Array arr)
                return new ShapeRange(arr.Cast<object>().Select(Item));
            return new ShapeRange(new[] { Item(Index) });
        }

        public ShapeRange Paste()
        {
            var list = Clipboard.Shapes.ToList();
            if (list.Count == 0)
                throw new System.Runtime.InteropServices.COMException("Shapes.Paste : Invalid request.  Clipboard is empty or contains data which may not be pasted here.");
            return new ShapeRange(list.Select(s => s.CloneInto(this)).ToList());
        }

        public ShapeRange PasteSpecial(PpPasteDataType DataType = PpPasteDataType.ppPasteDefault) => Paste();

        public Placeholders Placeholders => new Placeholders(Items.Where(s => s.Type == MsoShapeType.msoPlaceholder));

        public Shape Title
        {
            get
            {
                var t = Items.FirstOrDefault(s => s.Type == MsoShapeType.msoPlaceholder && (s.PlaceholderFormat.Type == PpPlaceholderType.ppPlaceholderTitle || s.PlaceholderFormat.Type == PpPlaceholderType.ppPlaceholderCenterTitle || s.PlaceholderFormat.Type == PpPlaceholderType.ppPlaceholderVerticalTitle));
                if (t == null)
                    throw new System.Runtime.InteropServices.COMException("Shapes.Title : Invalid request.  This slide has no title.");
                return t;
            }
        }

        public MsoTriState HasTitle => Items.Any(s => s.Type == MsoShapeType.msoPlaceholder && (s.PlaceholderFormat.Type == PpPlaceholderType.ppPlaceholderTitle || s.PlaceholderFormat.Type == PpPlaceholderType.ppPlaceholderCenterTitle)) ? MsoTriState.msoTrue : MsoTriState.msoFalse;
    }
}
