// Stand-in for Microsoft.Office.Interop.PowerPoint.ShapeRange: several shapes acted on together; reads give the first shape's value
// (geometry gives the bounds of all), writes go to every shape.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class ShapeRange : ComCollection<Shape>
    {
        public ShapeRange(IEnumerable<Shape> shapes) { Items.AddRange(shapes); }

        internal override string NameOf(Shape item) => item.Name;

        private Shape First
        {
            get
            {
                if (Items.Count == 0)
                    throw new System.Runtime.InteropServices.COMException("ShapeRange : The range is empty.");
                return Items[0];
            }
        }

        private void Each(Action<Shape> a)
        {
            foreach (var s in Items)
                a(s);
        }

        public dynamic Parent => First.Parent;
        public Application Application => First.Application;
        public MsoShapeType Type => Items.Count > 1 ? MsoShapeType.msoShapeTypeMixed : First.Type;
        public MsoAutoShapeType AutoShapeType { get => First.AutoShapeType; set => Each(s => s.AutoShapeType = value); }
        public int Id => First.Id;
        public string Name { get => First.Name; set => First.Name = value; }
        public Tags Tags => First.Tags;
        public float Rotation { get => First.Rotation; set => Each(s => s.Rotation = value); }
        public MsoTriState HorizontalFlip => First.HorizontalFlip;
        public MsoTriState VerticalFlip => First.VerticalFlip;
        public MsoTriState Visible { get => First.Visible; set => Each(s => s.Visible = value); }
        public MsoTriState LockAspectRatio { get => First.LockAspectRatio; set => Each(s => s.LockAspectRatio = value); }
        public Adjustments Adjustments => First.Adjustments;
        public FillFormat Fill => First.Fill;
        public LineFormat Line => First.Line;
        public ShadowFormat Shadow => First.Shadow;
        public GlowFormat Glow => First.Glow;
        public ReflectionFormat Reflection => First.Reflection;
        public MsoBlackWhiteMode BlackWhiteMode { get => First.BlackWhiteMode; set => Each(s => s.BlackWhiteMode = value); }
        public TextFrame TextFrame => new TextFrame(Items.Select(s => { s.CheckText(); return s.TextStore; }).ToArray());
        public TextFrame2 TextFrame2 => First.TextFrame2;
        public MsoTriState HasTextFrame => First.HasTextFrame;
        public MsoTriState HasTable => First.HasTable;
        public MsoTriState HasChart => First.HasChart;
        public Table Table => First.Table;
        public Chart Chart => First.Chart;
        public GroupShapes GroupItems => First.GroupItems;
        public PlaceholderFormat PlaceholderFormat => First.PlaceholderFormat;
        public int ZOrderPosition => First.ZOrderPosition;
        public Shape ParentGroup => First.ParentGroup;
        public MsoTriState Child => First.Child;

        public float Left
        {
            get => Items.Min(s => s.Left);
            set { float d = value - Left; Each(s => s.Left += d); }
        }

        public float Top
        {
            get => Items.Min(s => s.Top);
            set { float d = value - Top; Each(s => s.Top += d); }
        }

        public float Width
        {
            get => Items.Max(s => s.Left + s.Width) - Left;
            set
            {
                if (Items.Count == 1) { First.Width = value; return; }
                float l = Left, f = Width == 0 ? 1 : value / Width;
                Each(s => { s.Left = l + (s.Left - l) * f; s.Width *= f; });
            }
        }

        public float Height
        {
            get => Items.Max(s => s.Top + s.Height) - Top;
            set
            {
                if (Items.Count == 1) { First.Height = value; return; }
                float t = Top, f = Height == 0 ? 1 : value / Height;
                Each(s => { s.Top = t + (s.Top - t) * f; s.Height *= f; });
            }
        }

        public void IncrementLeft(float Increment) => Each(s => s.Left += Increment);
        public void IncrementTop(float Increment) => Each(s => s.Top += Increment);
        public void IncrementRotation(float Increment) => Each(s => s.Rotation += Increment);
        public void Flip(MsoFlipCmd FlipCmd) => Each(s => s.Flip(FlipCmd));
        public void ScaleWidth(float Factor, MsoTriState RelativeToOriginalSize, MsoScaleFrom fScale = MsoScaleFrom.msoScaleFromTopLeft) => Each(s => s.ScaleWidth(Factor, RelativeToOriginalSize, fScale));
        public void ScaleHeight(float Factor, MsoTriState RelativeToOriginalSize, MsoScaleFrom fScale = MsoScaleFrom.msoScaleFromTopLeft) => Each(s => s.ScaleHeight(Factor, RelativeToOriginalSize, fScale));

        public void ZOrder(MsoZOrderCmd ZOrderCmd)
        {
            var order = ZOrderCmd == MsoZOrderCmd.msoBringToFront || ZOrderCmd == MsoZOrderCmd.msoSendBackward
                ? Items.OrderBy(s => s.ZOrderPosition) : Items.OrderByDescending(s => s.ZOrderPosition);
            foreach (var s in order.ToList())
                s.ZOrder(ZOrderCmd);
        }

        public void Delete() => Each(s => s.Delete());

        public void Copy() => Clipboard.SetShapes(Items);

        public void Cut()
        {
            Copy();
            Delete();
        }

        public ShapeRange Duplicate() => new ShapeRange(Items.Select(s => s.Duplicate().Item(1)).ToList());

        public void Select(MsoTriState Replace = MsoTriState.msoTrue)
        {
            var wnd = Shape.WindowOf(First.Slide);
            if (wnd == null)
                throw new System.Runtime.InteropServices.COMException("ShapeRange.Select : Invalid request.  To select a shape, its view must be active.");
            wnd.Selection.SelectShapes(Items, Replace != MsoTriState.msoFalse);
        }

        public Shape Group()
        {
            if (Items.Count < 2)
                throw new System.Runtime.InteropServices.COMException("ShapeRange.Group : This member can only be accessed for a group of two or more shapes.");
            var owner = First.Owner;
            var list = owner.Items;
            var members = Items.OrderBy(s => list.IndexOf(s)).ToList();
            int top = list.IndexOf(members.Last()) - (members.Count - 1);
            foreach (var s in members)
                list.Remove(s);
            var group = new Shape(MsoShapeType.msoGroup, 0, 0, 0, 0) { Children = members };
            foreach (var s in members)
                s.ParentGroup = group;
            owner.Add(group, Math.Max(0, top));
            group.Changed();
            return group;
        }

        public ShapeRange Ungroup() => new ShapeRange(Items.ToList().SelectMany(s => s.Ungroup().Items).ToList());

        /// <summary>
        /// Makes a new group; PowerPoint's Regroup restores the group the shapes were last
        /// ungrouped from.
        /// </summary>
        public Shape Regroup() => Group();

        public void Align(MsoAlignCmd AlignCmd, MsoTriState RelativeTo)
        {
            float l = Left, t = Top, r = l + Width, b = t + Height;
            if (RelativeTo == MsoTriState.msoTrue)
            {
                var ps = First.Slide.Presentation.PageSetup;
                l = 0; t = 0; r = ps.SlideWidth; b = ps.SlideHeight;
            }
            foreach (var s in Items)
                switch (AlignCmd)
                {
                    case MsoAlignCmd.msoAlignLefts: s.Left = l; break;
                    case MsoAlignCmd.msoAlignRights: s.Left = r - s.Width; break;
                    case MsoAlignCmd.msoAlignCenters: s.Left = (l + r - s.Width) / 2; break;
                    case MsoAlignCmd.msoAlignTops: s.Top = t; break;
                    case MsoAlignCmd.msoAlignBottoms: s.Top = b - s.Height; break;
                    case MsoAlignCmd.msoAlignMiddles: s.Top = (t + b - s.Height) / 2; break;
                }
        }

        /// <summary>
        /// Filter and ExportMode are ignored; the interop Export picks the image format from
        /// Filter.
        /// </summary>
        public void Export(string PathName, PpShapeFormat Filter, int ScaleWidth = 0, int ScaleHeight = 0, PpExportMode ExportMode = PpExportMode.ppRelativeToSlide)
        {
            SlideRenderer.Export(First.Slide, Items, PathName, ScaleWidth, ScaleHeight);
        }

        public void PickUp() => First.PickUp();

        public void Apply() => Each(s => s.Apply());
    }
}
