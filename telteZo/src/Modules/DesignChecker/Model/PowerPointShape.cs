/*
 * Wraps one PowerPoint shape, or one table cell's shape, for design checking. The constructors
 * read type, geometry, visibility and name once and build wrappers for fill, line, shadow, table,
 * placeholder and text as the shape calls for. Group shapes get a wrapper for each group item,
 * collected with the group itself in ShapeAndGroupShapes. The geometry setters and Deleted write
 * back to the live shape; Deleted only hides it, and PowerPointPresentation.Dispose does the real
 * deletion. Dispose releases the COM shape and every nested wrapper.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace telteZo.Modules.DesignChecker.Model {
    public class PowerPointShape : IDisposable {
        /// <summary>
        /// Holds the group items followed by this shape itself; only the shape constructor sets it,
        /// so it stays null for table cell wrappers.
        /// </summary>
        private List<PowerPointShape> shapeAndGroupShapes;

        public PowerPointShape(Shape shp, bool isTitle = false) {
            Shape = shp;
            IsTitle = isTitle;
            HasChart = shp.HasChart;
            HasTable = shp.HasTable;
            HasTextFrame = shp.HasTextFrame;
            Visible = shp.Visible == MsoTriState.msoTrue;
            // PlaceholderFormat is built only for placeholders and stays null for every other
            // shape type.
            if (shp.Type == MsoShapeType.msoPlaceholder) {
                PlaceholderFormat = new PowerPointPlaceholderFormat(shp.PlaceholderFormat);
            }
            Type = shp.Type;
            AutoShapeType = MsoAutoShapeType.msoShapeMixed;
            // If reading AutoShapeType throws, the mixed value assigned just above remains.
            try {
                AutoShapeType = shp.AutoShapeType;
            } catch { }
            left = shp.Left;
            top = shp.Top;
            width = shp.Width;
            height = shp.Height;
            RotatedShape = new RotatedShape(shp);
            Name = shp.Name;
            // A table shape gets a table wrapper instead of fill and line wrappers, so Fill and
            // Line stay null for tables.
            if (HasTable == MsoTriState.msoTrue) {
                Table = new PowerPointTable(shp, shp.Table);
            } else {
                Fill = new PowerPointFillFormat(shp.Fill);
                Line = new PowerPointLineFormat(shp.Line);
            }
            Shadow = new PowerPointShadowFormat(shp.Shadow);
            if (HasTextFrame == MsoTriState.msoTrue) {
                TextFrame = new PowerPointTextFrame(shp.TextFrame2, isTitle, null);
            }
            if (TextFrame != null) {
                TextRange = TextFrame.TextRange;
            }
            // The shape counts as a smart element when this tag holds any non-whitespace value.
            IsSmartElement = !string.IsNullOrWhiteSpace(Helpers.PowerPointHelpers.GetTag(shp, "RENDAVO_SMART_ELEMENT"));
            if (shp.Type == MsoShapeType.msoGroup) {
                foreach (Shape groupShape in Helpers.PowerPointHelpers.GetGroupItems(shp)) {
                    // Group items are built as non-title shapes, and the object initializer
                    // overwrites each child's own tag result with the group's IsSmartElement, so
                    // the whole group shares one value.
                    PowerPointShape groupPowerPointShape = new PowerPointShape(groupShape) {
                        IsSmartElement = IsSmartElement
                    };
                    groupShapes.Add(groupPowerPointShape);
                }
            }
            // A group with items A and B yields [A, B, group]; a plain shape yields a list holding
            // only itself.
            shapeAndGroupShapes = groupShapes.Concat(new[] { this }).ToList();
        }

        /// <summary>
        /// The cell constructor takes fill, geometry and text from the cell's shape, passes the
        /// table's shape on to the text frame and always counts the cell as visible; it reads no
        /// line, shadow, placeholder or group data.
        /// </summary>
        public PowerPointShape(Cell cl, Shape tblShp) {
            Shape = cl.Shape;
            Fill = new PowerPointFillFormat(Shape.Fill);
            Visible = true;
            left = Shape.Left;
            top = Shape.Top;
            width = Shape.Width;
            height = Shape.Height;
            TextFrame = new PowerPointTextFrame(Shape.TextFrame2, false, tblShp);
            TextRange = TextFrame.TextRange;
        }

        public Shape Shape { get; private set; }

        public PowerPointPlaceholderFormat PlaceholderFormat { get; private set; }

        public PowerPointTextFrame TextFrame { get; private set; }
        public PowerPointTable Table { get; private set; }
        public OfficeTextRange TextRange { get; private set; }

        public PowerPointFillFormat Fill {
            get; private set;
        }

        public PowerPointLineFormat Line {
            get; private set;
        }

        public PowerPointShadowFormat Shadow {
            get; private set;
        }

        private List<PowerPointShape> groupShapes = new List<PowerPointShape>();
        public List<PowerPointShape> GroupShapes {
            get {
                return groupShapes;
            }
        }

        public bool Visible { get; private set; }
        public List<PowerPointShape> ShapeAndGroupShapes {
            get {
                return shapeAndGroupShapes;
            }
        }
        public bool IsTitle { get; private set; }
        public MsoTriState HasTable { get; private set; }
        public MsoTriState HasChart { get; private set; }
        public MsoTriState HasTextFrame { get; private set; }
        public MsoShapeType Type { get; private set; }
        public MsoAutoShapeType AutoShapeType { get; private set; }
        public RotatedShape RotatedShape {
            get; private set;
        }
        public string Name { get; private set; }

        private bool deleted;
        public bool Deleted {
            get {
                return deleted;
            }
            set {
                if (value != deleted) {
                    // Marking the shape deleted hides it; clearing the mark restores the
                    // visibility read at construction, so a shape that was hidden at load stays
                    // hidden after the mark is cleared.
                    Shape.Visible = value ? MsoTriState.msoFalse : Visible ? MsoTriState.msoTrue : MsoTriState.msoFalse;
                    deleted = value;
                }
            }
        }

        public bool IsSmartElement {
            get; private set;
        }

        private float left;
        public float Left {
            get {
                return left;
            }
            set {
                // The COM write happens only on a change, but the cache is assigned either way;
                // Top, Width and Height follow the same rule.
                if (left != value) {
                    Shape.Left = value;
                }
                left = value;
            }
        }

        private float top;
        public float Top {
            get {
                return top;
            }
            set {
                if (top != value) {
                    Shape.Top = value;
                }
                top = value;
            }
        }

        private float width;
        public float Width {
            get {
                return width;
            }
            set {
                if (width != value) {
                    Shape.Width = value;
                }
                width = value;
            }
        }

        private float height;
        public float Height {
            get {
                return height;
            }
            set {
                if (height != value) {
                    Shape.Height = value;
                }
                height = value;
            }
        }

        public void Dispose() {
            // Releases this wrapper's COM shape first, ignoring errors, then disposes each nested
            // wrapper and, recursively, each group item.
            if (Shape != null) {
                try {
                    Marshal.ReleaseComObject(Shape);
                } catch {
                }
            }
            if (PlaceholderFormat != null) {
                PlaceholderFormat.Dispose();
            }
            if (Line != null) {
                Line.Dispose();
            }
            if (Fill != null) {
                Fill.Dispose();
            }
            if (Shadow != null) {
                Shadow.Dispose();
            }
            if (TextFrame != null) {
                TextFrame.Dispose();
            }
            if (Table != null) {
                Table.Dispose();
            }
            foreach (PowerPointShape groupShape in groupShapes) {
                groupShape.Dispose();
            }
        }

        /// <summary>
        /// Returns the localized label stored under the enum member's name when one exists.
        /// Otherwise it drops the first eight characters and puts a space before each run of
        /// capitals or digits: msoShape5pointStar becomes 5pointStar, then " 5point Star", trimmed
        /// to "5point Star". replaceType must be a defined member, because an undefined value has
        /// no name to look up.
        /// </summary>
        public static string GetAutoShapeLabel(MsoAutoShapeType replaceType) {
            string enumName = Enum.GetName(typeof(MsoAutoShapeType), replaceType);
            string label = Resources.Modules.DesignChecker.Model.ResourceManager.GetString(enumName);
            if (!string.IsNullOrWhiteSpace(label)) {
                return label;
            } else {
                return Regex.Replace(enumName.Substring(8), "([A-Z]+|[0-9]+)", " ${1}").Trim();
            }
        }
    }
}
