// Stand-in for Microsoft.Office.Interop.PowerPoint.Shape: geometry, z-order, groups, tags, fill/line and text kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Shape
    {
        private float left, top, width, height;

        internal Shape(MsoShapeType type, float left, float top, float width, float height)
        {
            Type = type;
            this.left = left;
            this.top = top;
            this.width = width;
            this.height = height;
            Tags = new Tags { Parent = this };
            TextStore = new TextStore(this) { Origin = () => new[] { Left, Top }, Select = (s, l) => WindowOf(Slide)?.Selection.SelectText(this, s, l), Resize = (w, h) => { if (w > 0) Width = w; Height = h; } };
        }

        internal Shapes Owner;
        internal Shape ParentGroup;
        internal List<Shape> Children;
        internal TextStore TextStore;
        internal string PictureFile;
        internal bool IsDeleted => ParentGroup != null ? ParentGroup.IsDeleted || !ParentGroup.Children.Contains(this) : Owner == null || !Owner.Items.Contains(this) || (Slide != null && Slide.IsDeleted);
        internal Slide Slide => (ParentGroup ?? this).Owner?.Slide;

        public dynamic Parent => ParentGroup != null ? ParentGroup.Owner?.Parent : Owner?.Parent;
        public Application Application => Slide?.Application;
        public MsoShapeType Type { get; internal set; }
        public MsoAutoShapeType AutoShapeType { get; set; } = MsoAutoShapeType.msoShapeRectangle;
        public int Id { get; internal set; }
        public string Name { get; set; }
        public string AlternativeText { get; set; } = "";
        public string Title { get; set; } = "";
        public Tags Tags { get; }
        public float Rotation { get; set; }
        public MsoTriState HorizontalFlip { get; internal set; } = MsoTriState.msoFalse;
        public MsoTriState VerticalFlip { get; internal set; } = MsoTriState.msoFalse;
        public MsoTriState Visible { get; set; } = MsoTriState.msoTrue;
        public MsoTriState LockAspectRatio { get; set; } = MsoTriState.msoFalse;
        public MsoTriState Connector { get; internal set; } = MsoTriState.msoFalse;
        internal MsoConnectorType ConnectorType = MsoConnectorType.msoConnectorStraight;
        public GlowFormat Glow { get; } = new GlowFormat();
        public ReflectionFormat Reflection { get; } = new ReflectionFormat();
        public ThreeDFormat ThreeD { get; } = new ThreeDFormat();
        public ActionSettings ActionSettings { get; } = new ActionSettings();
        public PictureFormat PictureFormat => pictureFormat ?? (pictureFormat = new PictureFormat(this));
        private PictureFormat pictureFormat;
        public MsoBlackWhiteMode BlackWhiteMode { get; set; } = MsoBlackWhiteMode.msoBlackWhiteAutomatic;
        public MsoShapeStyleIndex ShapeStyle { get; set; } = MsoShapeStyleIndex.msoShapeStylePreset1;
        public ConnectorFormat ConnectorFormat => new ConnectorFormat(this);
        public Adjustments Adjustments { get; } = new Adjustments();
        public FillFormat Fill { get; } = new FillFormat();
        public LineFormat Line { get; } = new LineFormat();
        public ShadowFormat Shadow { get; } = new ShadowFormat();
        public PlaceholderFormat PlaceholderFormat { get; internal set; }
        internal ShapeNodes nodes;

        /// <summary>The outline's nodes; a shape that has none yet gets its bounding rectangle's corners.</summary>
        public ShapeNodes Nodes
        {
            get
            {
                if (nodes == null)
                    nodes = new ShapeNodes(this, new[] { new[] { left, top }, new[] { left + width, top }, new[] { left + width, top + height }, new[] { left, top + height }, new[] { left, top } });
                return nodes;
            }
        }

        /// <summary>Sets the bounds from the nodes, as PowerPoint does after a node edit.</summary>
        internal void FitToNodes(float l, float t, float r, float b)
        {
            left = l;
            top = t;
            width = r - l;
            height = b - t;
            Changed();
        }
        public Table Table { get; internal set; }
        public Chart Chart { get; internal set; }
        public MsoTriState HasTable => Table != null ? MsoTriState.msoTrue : MsoTriState.msoFalse;
        public MsoTriState HasChart => Chart != null ? MsoTriState.msoTrue : MsoTriState.msoFalse;
        /// <summary>
        /// Always msoFalse in this stub; PowerPoint gives msoTrue for a SmartArt graphic.
        /// </summary>
        public MsoTriState HasSmartArt => MsoTriState.msoFalse;
        public MsoTriState HasTextFrame => Children == null && Type != MsoShapeType.msoPicture && Type != MsoShapeType.msoLine && Type != MsoShapeType.msoTable && Type != MsoShapeType.msoChart ? MsoTriState.msoTrue : MsoTriState.msoFalse;
        public MsoTriState Child => ParentGroup != null ? MsoTriState.msoTrue : MsoTriState.msoFalse;
        public Shape ParentGroupShape => ParentGroup;
        public GroupShapes GroupItems
        {
            get
            {
                if (Children == null)
                    throw new System.Runtime.InteropServices.COMException("Shape.GroupItems : This member can only be accessed for a group.");
                return new GroupShapes(Children);
            }
        }

        public TextFrame TextFrame
        {
            get
            {
                CheckText();
                return new TextFrame(TextStore);
            }
        }

        public TextFrame2 TextFrame2
        {
            get
            {
                CheckText();
                return new TextFrame2(TextStore);
            }
        }

        internal void CheckText()
        {
            if (HasTextFrame != MsoTriState.msoTrue)
                throw new System.Runtime.InteropServices.COMException("Shape.TextFrame : This type of shape cannot have text.");
        }

        public float Left
        {
            get => Children != null ? Children.Min(c => c.Left) : left;
            set
            {
                if (Children != null)
                {
                    float d = value - Left;
                    foreach (var c in Children) c.Left += d;
                }
                else
                    left = value;
                Changed();
            }
        }

        public float Top
        {
            get => Children != null ? Children.Min(c => c.Top) : top;
            set
            {
                if (Children != null)
                {
                    float d = value - Top;
                    foreach (var c in Children) c.Top += d;
                }
                else
                    top = value;
                Changed();
            }
        }

        public float Width
        {
            get => Children != null ? Children.Max(c => c.Left + c.Width) - Left : width;
            set
            {
                if (Children != null)
                {
                    float l = Left, f = Width == 0 ? 1 : value / Width;
                    foreach (var c in Children)
                    {
                        c.Left = l + (c.Left - l) * f;
                        c.Width = c.Width * f;
                    }
                }
                else
                {
                    if (LockAspectRatio == MsoTriState.msoTrue && width != 0)
                        height = height * value / width;
                    width = value;
                }
                Changed();
            }
        }

        public float Height
        {
            get => Children != null ? Children.Max(c => c.Top + c.Height) - Top : height;
            set
            {
                if (Children != null)
                {
                    float t = Top, f = Height == 0 ? 1 : value / Height;
                    foreach (var c in Children)
                    {
                        c.Top = t + (c.Top - t) * f;
                        c.Height = c.Height * f;
                    }
                }
                else
                {
                    if (LockAspectRatio == MsoTriState.msoTrue && height != 0)
                        width = width * value / height;
                    height = value;
                }
                Changed();
            }
        }

        internal void Changed()
        {
            var slide = Slide;
            if (slide != null)
                slide.Presentation.Saved = MsoTriState.msoFalse;
        }

        internal List<Shape> Siblings => ParentGroup != null ? ParentGroup.Children : Owner.Items;

        public int ZOrderPosition
        {
            get
            {
                var top = ParentGroup ?? this;
                int pos = 0;
                foreach (var s in top.Owner.Items)
                {
                    if (s == top)
                        return ParentGroup == null ? pos + 1 : pos + 1 + ParentGroup.Children.IndexOf(this) + 1;
                    pos += s.Children == null ? 1 : s.Children.Count + 1;
                }
                return pos;
            }
        }

        public void ZOrder(MsoZOrderCmd ZOrderCmd)
        {
            var list = Siblings;
            int i = list.IndexOf(this);
            list.RemoveAt(i);
            switch (ZOrderCmd)
            {
                case MsoZOrderCmd.msoBringToFront: list.Add(this); break;
                case MsoZOrderCmd.msoSendToBack: list.Insert(0, this); break;
                case MsoZOrderCmd.msoBringForward: list.Insert(Math.Min(i + 1, list.Count), this); break;
                case MsoZOrderCmd.msoSendBackward: list.Insert(Math.Max(i - 1, 0), this); break;
                default: list.Insert(i, this); break;
            }
            Changed();
        }

        public void Flip(MsoFlipCmd FlipCmd)
        {
            if (FlipCmd == MsoFlipCmd.msoFlipHorizontal)
                HorizontalFlip = HorizontalFlip == MsoTriState.msoTrue ? MsoTriState.msoFalse : MsoTriState.msoTrue;
            else
                VerticalFlip = VerticalFlip == MsoTriState.msoTrue ? MsoTriState.msoFalse : MsoTriState.msoTrue;
        }

        public void IncrementLeft(float Increment) => Left += Increment;
        public void IncrementTop(float Increment) => Top += Increment;
        public void IncrementRotation(float Increment) => Rotation += Increment;

        /// <summary>
        /// RelativeToOriginalSize is ignored, so the factor always scales the current width;
        /// PowerPoint scales a picture from its original size when it is msoTrue.
        /// </summary>
        public void ScaleWidth(float Factor, MsoTriState RelativeToOriginalSize, MsoScaleFrom fScale = MsoScaleFrom.msoScaleFromTopLeft)
        {
            float w = Width;
            Width = w * Factor;
            if (fScale == MsoScaleFrom.msoScaleFromMiddle) Left += (w - Width) / 2;
            else if (fScale == MsoScaleFrom.msoScaleFromBottomRight) Left += w - Width;
        }

        /// <summary>
        /// RelativeToOriginalSize is ignored here too, unlike PowerPoint for pictures.
        /// </summary>
        public void ScaleHeight(float Factor, MsoTriState RelativeToOriginalSize, MsoScaleFrom fScale = MsoScaleFrom.msoScaleFromTopLeft)
        {
            float h = Height;
            Height = h * Factor;
            if (fScale == MsoScaleFrom.msoScaleFromMiddle) Top += (h - Height) / 2;
            else if (fScale == MsoScaleFrom.msoScaleFromBottomRight) Top += h - Height;
        }

        public void Delete()
        {
            if (ParentGroup != null)
            {
                ParentGroup.Children.Remove(this);
                if (ParentGroup.Children.Count == 0)
                    ParentGroup.Delete();
            }
            else
                Owner?.Items.Remove(this);
            Changed();
        }

        public ShapeRange Duplicate()
        {
            var copy = CloneInto(Owner);
            copy.Left += 10;
            copy.Top += 10;
            return new ShapeRange(new[] { copy });
        }

        public void Copy() => Clipboard.SetShapes(new[] { this });

        public void Cut()
        {
            Copy();
            Delete();
        }

        public void Select(MsoTriState Replace = MsoTriState.msoTrue)
        {
            var wnd = WindowOf(Slide);
            if (wnd == null)
                throw new System.Runtime.InteropServices.COMException("Shape.Select : Invalid request.  To select a shape, its view must be active.");
            wnd.Selection.SelectShapes(new[] { this }, Replace != MsoTriState.msoFalse);
        }

        internal static DocumentWindow WindowOf(Slide slide)
        {
            if (slide == null)
                return null;
            var app = slide.Application;
            if (app.activeWindow != null && app.activeWindow.Presentation == slide.Presentation)
                return app.activeWindow;
            return slide.Presentation.Windows.Items.FirstOrDefault();
        }

        public ShapeRange Ungroup()
        {
            if (Children == null)
                throw new System.Runtime.InteropServices.COMException("Shape.Ungroup : This member can only be accessed for a group.");
            var list = Owner.Items;
            int i = list.IndexOf(this);
            list.RemoveAt(i);
            var children = Children;
            foreach (var c in children)
            {
                c.ParentGroup = null;
                c.Owner = Owner;
            }
            list.InsertRange(i, children);
            Children = null;
            Changed();
            return new ShapeRange(children);
        }

        public void PickUp() => Clipboard.Format = this;

        /// <summary>
        /// Applies only the picked-up fill and line; PowerPoint also applies the other picked-up
        /// formatting, such as the shadow.
        /// </summary>
        public void Apply()
        {
            var f = Clipboard.Format;
            if (f == null)
                return;
            Fill.CopyFrom(f.Fill);
            Line.CopyFrom(f.Line);
        }

        internal string DefaultName()
        {
            switch (Type)
            {
                case MsoShapeType.msoTextBox: return "TextBox";
                case MsoShapeType.msoLine: return "Straight Connector";
                case MsoShapeType.msoPicture: return "Picture";
                case MsoShapeType.msoTable: return "Table";
                case MsoShapeType.msoChart: return "Chart";
                case MsoShapeType.msoGroup: return "Group";
                case MsoShapeType.msoFreeform: return "Freeform";
                case MsoShapeType.msoPlaceholder: return "Placeholder";
                default: return AutoShapeType.ToString().Replace("msoShape", "");
            }
        }

        /// <summary>Deep copy added on top of the given shapes (same name, new id).</summary>
        internal Shape CloneInto(Shapes target)
        {
            var copy = CloneDetached();
            if (target == null)
                return copy;
            target.Add(copy);
            if (copy.Children != null)
                foreach (var c in copy.Children)
                    c.Id = target.NextId++;
            return copy;
        }

        internal Shape CloneDetached()
        {
            var c = new Shape(Type, left, top, width, height)
            {
                AutoShapeType = AutoShapeType,
                Name = Name,
                AlternativeText = AlternativeText,
                Title = Title,
                Rotation = Rotation,
                HorizontalFlip = HorizontalFlip,
                VerticalFlip = VerticalFlip,
                Visible = Visible,
                LockAspectRatio = LockAspectRatio,
                Connector = Connector,
                PictureFile = PictureFile,
            };
            if (PlaceholderFormat != null)
                c.PlaceholderFormat = new PlaceholderFormat(PlaceholderFormat.Type) { Name = PlaceholderFormat.Name };
            if (nodes != null)
                c.nodes = new ShapeNodes(c, nodes.Items.Select(n => new[] { n.X, n.Y }));
            Tags.CopyTo(c.Tags);
            c.Adjustments.CopyFrom(Adjustments);
            c.Fill.CopyFrom(Fill);
            c.Line.CopyFrom(Line);
            c.Shadow.Visible = Shadow.Visible;
            c.TextStore.CopyFrom(TextStore);
            if (Table != null)
                c.Table = Table.CloneFor(c);
            if (Chart != null)
                c.Chart = new Chart(c, Chart.ChartType) { Data = Chart.Data.Clone() };
            if (Children != null)
            {
                c.Children = new List<Shape>();
                foreach (var ch in Children)
                {
                    var cc = ch.CloneDetached();
                    cc.ParentGroup = c;
                    cc.Id = ch.Id;
                    c.Children.Add(cc);
                }
            }
            return c;
        }

        /// <summary>Takes this shape's own properties back to those of a copy CloneDetached made of it (undo).</summary>
        internal void TakeBack(Shape kept)
        {
            Place(kept.left, kept.top, kept.width, kept.height);
            AutoShapeType = kept.AutoShapeType;
            Name = kept.Name;
            Rotation = kept.Rotation;
            HorizontalFlip = kept.HorizontalFlip;
            VerticalFlip = kept.VerticalFlip;
            Visible = kept.Visible;
            LockAspectRatio = kept.LockAspectRatio;
            nodes = kept.nodes == null ? null : new ShapeNodes(this, kept.nodes.Items.Select(n => new[] { n.X, n.Y }));
            Tags.Items.Clear();
            kept.Tags.CopyTo(Tags);
            Adjustments.CopyFrom(kept.Adjustments);
            Fill.CopyFrom(kept.Fill);
            Line.CopyFrom(kept.Line);
            Shadow.Visible = kept.Shadow.Visible;
            TextStore.CopyFrom(kept.TextStore);
        }

        /// <summary>Makes this shape's fill and line the ones the presentation's new shapes get.</summary>
        public void SetShapesDefaultProperties()
        {
            if (Slide != null)
                Slide.Presentation.DefaultShape = CloneDetached();
        }

        /// <summary>Sets the geometry a container gives this shape (a table cell's), without marking a change.</summary>
        internal void Place(float l, float t, float w, float h)
        {
            left = l;
            top = t;
            width = w;
            height = h;
        }
    }
}
