/*
 * Lays out the shapes selected in the active PowerPoint window evenly around a guide circle and
 * previews each setting change live on the slide. On load the selection is read: a lone group is
 * ungrouped first, the first oval tagged under TAG_NAME becomes the guide, and every other shape
 * goes into the list to arrange while its bounding box is measured. The guide is either that
 * tagged oval, with its saved settings restored from XML, or a new dashed oval sized from the
 * bounding box. Every editor handler calls preview, which resizes the circle about a fixed center
 * and then places and rotates each shape. Apply writes the settings into the circle's tag; closing
 * releases the held COM references, and only an OK close groups the circle with the arranged
 * shapes.
 */
using DevExpress.XtraEditors;
using telteZo.Core;
using telteZo.Helpers;
using telteZo.Resources;
using Microsoft.Office.Core;
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
#pragma warning disable CS1591

namespace telteZo.Modules.AlignPosition
{
    #region Definitions
    public partial class ArrangeCircularForm : XtraForm
    {
        #region Private enums
        /// <summary>
        /// The member order must match the item order that populateAlignmentEdit adds, because
        /// preview and the handlers cast AlignmentEdit.SelectedIndex straight to this type.
        /// </summary>
        private enum AlignmentType
        { 
          Inside,
	      Center,
	      Outside
        }

        /// <summary>
        /// The member order must match populateRotationEdit, which gives None index 2 and leaves it
        /// out when noNone is true.
        /// </summary>
        private enum RotationType
        { 
	      Full,
	      Readable,
	      None
        }
        #endregion

        #region Public constants
        public const string TAG_NAME = "RENDAVO_ARRANGE_CIRCULAR";
        #endregion

        #region Private variables
        /// <summary>
        /// Shared by every instance; it supplies all localized captions and the combo box item
        /// texts.
        /// </summary>
        private static CustomizableResourceManager resources = new CustomizableResourceManager(typeof(telteZo.Resources.Modules.AlignPosition.ArrangeCircularForm));
        /// <summary>
        /// Holds COM references to the shapes being arranged, in selection order, which decides
        /// each shape's slot on the circle; they stay alive until FormClosed releases them.
        /// </summary>
        private System.Collections.Generic.List<PowerPoint.Shape> shapes;
        /// <summary>
        /// The guide oval, either found in the selection or created in Load; preview resizes it on
        /// every change and FormClosed releases it.
        /// </summary>
        private PowerPoint.Shape circle;
        /// <summary>
        /// Fixed once in Load, in points; preview keeps the circle centered here however the radius
        /// changes.
        /// </summary>
        private PointF center;
        /// <summary>
        /// Stays true unless the reused guide already had a visible outline, so an OK close hides
        /// only outlines that this dialog switched on or created.
        /// </summary>
        private bool hideCircle = true;
        #endregion
    }
    #endregion

    #region Constructor
    public partial class ArrangeCircularForm : XtraForm
    {
        public ArrangeCircularForm()
        {
            InitializeComponent();

            // Effects
            Logo.Image = UiHelpers.GetLogo(this.Handle, false);

            // Localize
            this.Text = resources.GetString("Form_Text");
            // Every caption is replaced from the resource manager, so the designer texts only show
            // when a resource is missing.
            Heading.Text = resources.GetString("Heading_Text");
            RadiusLabel.Text = resources.GetString("RadiusLabel_Text");
            OffsetLabel.Text = resources.GetString("OffsetLabel_Text");
            DirectionLabel.Text = resources.GetString("DirectionLabel_Text");
            ClockwiseRadio.Text = resources.GetString("ClockwiseRadio_Text");
            CounterClockwiseRadio.Text = resources.GetString("CounterClockwiseRadio_Text");
            AlignmentLabel.Text = resources.GetString("AlignmentLabel_Text");
            RotationLabel.Text = resources.GetString("RotationLabel_Text");
            OkButton.Text = resources.GetString("OkButton_Text");
            CloseButton.Text = resources.GetString("CloseButton_Text");

            // Autosize
            ClockwiseRadio.Width = ClockwiseRadio.CalcBestSize().Width;
            // Captions change length with the language, so the radio buttons and buttons are
            // resized to fit after localization; the buttons get 10 extra pixels of width.
            CounterClockwiseRadio.Width = CounterClockwiseRadio.CalcBestSize().Width;
            OkButton.Width = OkButton.CalcBestSize().Width + 10;
            CloseButton.Width = CloseButton.CalcBestSize().Width + 10;

            // Default unit
            string unit = UiHelpers.UnitOfMeasurement;
            // The designer preselects cm, so only a different unit needs to be set.
            if(unit != "cm")
            {
                // This runs before Load wires RadiusUnit_SelectedValueChanged, so no value
                // conversion happens here.
                RadiusUnit.EditValue = unit;
            }

            // Set editor properties
            this.RadiusEdit.Properties.MaxValue = PowerPointHelpers.ConvertUnit(56, "in", (string)RadiusUnit.EditValue);
            // Both combo boxes must be filled before Load, because Load may set their
            // SelectedIndex from saved settings.
            this.populateAlignmentEdit();
            // Starts with all three rotation choices and index 0 (Full).
            this.populateRotationEdit(false);
        }
    }
    #endregion

    #region Events
    public partial class ArrangeCircularForm : XtraForm
    {
        /// <summary>
        /// Runs once on open and needs a shape selection in the active window. Every COM object it
        /// obtains is released in the finally block, except the shapes it keeps in shapes and
        /// circle.
        /// </summary>
        private void ArrangeCircularForm_Load(object sender, EventArgs e)
        {
            // Prepare
            this.shapes = new System.Collections.Generic.List<PowerPoint.Shape>();
            // Minimum and maximum start at opposite extremes so the first shape read sets the
            // bounding box.
            float minX = float.MaxValue;
            float minY = float.MaxValue;
            float maxX = float.MinValue;
            float maxY = float.MinValue;
            float maxW = float.MinValue;
            float maxH = float.MinValue;
            string radiusTag = null;
            PowerPoint.DocumentWindow window = null;
            PowerPoint.Selection selection = null;
            PowerPoint.ShapeRange shapeRange = null;
            PowerPoint.Shape shape = null;
            dynamic parent = null;
            PowerPoint.Shapes parentShapes = null;
            PowerPoint.LineFormat line = null;
            PowerPoint.ColorFormat lineColor = null;
            PowerPoint.FillFormat fill = null;

            try
            {
                // Obtain PowerPoint objects
                window = PowerPointHelpers.PptApp.ActiveWindow;
                selection = window.Selection;
                shapeRange = selection.ShapeRange;

                // Test for singleton group selection
                if (shapeRange.Count == 1)
                {
                    // A single selected group is ungrouped and its members selected, so each
                    // member is arranged on its own and the OK close can add the circle to this
                    // selection.
                    shape = shapeRange[1];
                    if (shape.Type == MsoShapeType.msoGroup)
                    {
                        // The old range is released before the variable is overwritten, or that
                        // reference could no longer be released.
                        Marshal.ReleaseComObject(shapeRange);
                        shapeRange = shape.Ungroup();
                        shapeRange.Select();
                    }
                }

                // Process all selected objects
                foreach (PowerPoint.Shape item in shapeRange)
                {
                    // Obtain reference to the parent shapes collection
                    if (parent == null)
                    {
                        // The parent is taken from the first item only, so a new circle is added
                        // to the same shapes collection as the selection.
                        parent = item.Parent;
                        parentShapes = parent.Shapes;
                    }

                    // Test item.Tags
                    PowerPoint.Tags tags = null;
                    try
                    {
                        tags = item.Tags;

                        // Test item.Tags[TAG_NAME] (existing circle guide)
                        if (item.AutoShapeType == MsoAutoShapeType.msoShapeOval && tags[TAG_NAME]!="")
                        {
                            // Only the first guide found is kept; any other tagged oval is
                            // released and is neither arranged nor used as the guide.
                            if(this.circle == null)
                            {
                                radiusTag = tags[TAG_NAME];
                                this.circle = item;
                            }
                            else
                            {
                                Marshal.ReleaseComObject(item);
                            }
                        }
                        else
                        {
                            // Get dimensions 
                            if (item.Left < minX) { minX = item.Left; }
                            // Right and bottom edges are Left + Width and Top + Height, so
                            // minX..maxX and minY..maxY span every arranged shape.
                            if (item.Top < minY) { minY = item.Top; }
                            if (item.Left + item.Width > maxX) { maxX = item.Left + item.Width; }
                            if (item.Top + item.Height > maxY) { maxY = item.Top + item.Height; }

                            // The largest width and height are kept separately and shrink the
                            // radius of a new circle below.
                            if (item.Width > maxW) { maxW = item.Width; }
                            if (item.Height > maxH) { maxH = item.Height; }

                            // Add this shape to the list of shapes to arrange
                            this.shapes.Add(item);
                        }
                    }
                    finally
                    {
                        if (tags != null)
                        {
                            Marshal.ReleaseComObject(tags);
                        }
                    }
                }

                // Restore guide settings if there is an existing circle
                if (!string.IsNullOrWhiteSpace(radiusTag))
                {
                    try
                    {
                        SafeXmlDocument xmlDataDoc = new SafeXmlDocument();
                        xmlDataDoc.LoadXml(radiusTag);
                        System.Xml.XmlElement xmlDataEl = xmlDataDoc.DocumentElement;
                        // Missing or unparsable attributes fall back to offset 0, clockwise,
                        // rotation index 0 (Full) and alignment index 1 (Center). These are set
                        // before any handler is wired, so they cause no previews.
                        OffsetEdit.EditValue = FileHelpers.ParseInt(xmlDataEl.GetAttribute("offset"), 0);
                        ClockwiseRadio.Checked = FileHelpers.ParseBool(xmlDataEl.GetAttribute("clockwise"), true);
                        CounterClockwiseRadio.Checked = !ClockwiseRadio.Checked;
                        RotationEdit.SelectedIndex = FileHelpers.ParseInt(xmlDataEl.GetAttribute("rotation"), 0);
                        AlignmentEdit.SelectedIndex = FileHelpers.ParseInt(xmlDataEl.GetAttribute("alignment"), 1);
                        // Rotation index 2 is None; alignment is locked in that case, as
                        // RotationEdit_SelectedIndexChanged also does.
                        AlignmentEdit.ReadOnly = RotationEdit.SelectedIndex == 2;
                    }
                    catch
                    {
                        // No error - if the XML is invalid, guides preview will use default settings
                    }
                }

                // If there is an existing circle
                if(this.circle != null)
                {
                    // Set center at existing circle
                    this.center = new PointF(this.circle.Left + this.circle.Width / 2f, this.circle.Top + this.circle.Height / 2f);

                    // Check if circle is visible
                    line = circle.Line;
                    // An outline that was already visible is left visible on close; a hidden one
                    // is shown only while the dialog is open.
                    if (line.Visible == MsoTriState.msoTrue)
                    {
                        // Do not turn off circle on dialog close, since it was already visible before
                        this.hideCircle = false;
                    }
                    else
                    {
                        // Display circle for the duration of this dialog
                        line.Visible = MsoTriState.msoTrue;
                    }
                }
                else
                {
                    // Create arrange circular radius circle
                    float radius = (float)Math.Max((maxX - minX - maxW * 2f / 3f) / 2f, (maxY - minY - maxH * 2f / 3f) / 2f);
                    // The radius is the larger of half the width and half the height of the
                    // bounding box, each less two-thirds of the biggest shape size. It is then
                    // rounded to 0.05 of the chosen unit and converted back to points. Example: a
                    // span of 300 pt with largest width 60 gives (300 − 40) / 2 = 130 pt; in cm
                    // that is 4.586, times 20 is 91.72, rounded to 92, divided by 20 is 4.60 cm,
                    // about 130.4 pt.
                    radius = (float)PowerPointHelpers.ConvertUnit(Math.Round(PowerPointHelpers.ConvertUnit((decimal)radius, "pt", (string)RadiusUnit.EditValue) * 20 ) / 20, (string)RadiusUnit.EditValue, "pt");
                    // The center is the middle of the bounding box, so the circle is centered on
                    // the current layout.
                    this.center = new PointF((minX + maxX) / 2f, (minY + maxY) / 2f);
                    this.circle = parentShapes.AddShape(MsoAutoShapeType.msoShapeOval, center.X - radius, center.Y - radius, 2f * radius, 2f * radius);
                    // Line and fill are styled only on a new circle; a reused guide keeps its own
                    // look.
                    this.circle.Name = "rendavo_arrange_circular";
                    this.circle.ShapeStyle = MsoShapeStyleIndex.msoLineStylePreset1;
                    line = circle.Line;
                    line.Weight = 0.75f;
                    line.DashStyle = MsoLineDashStyle.msoLineLongDash;
                    lineColor = line.ForeColor;
                    lineColor.RGB = ColorHelpers.ToRgb(Constants.CORPORATE_RED); 
                    fill = circle.Fill;
                    fill.Visible = MsoTriState.msoFalse;
                }

                // Update radius edit
                RadiusEdit.EditValue = PowerPointHelpers.ConvertUnit((decimal)circle.Width / 2, "pt", (string)RadiusUnit.EditValue);
                // Handlers are wired only after the circle, center and initial editor values are
                // set. Earlier assignments therefore trigger no preview, and preview never runs
                // without a circle.
                RadiusEdit.EditValueChanged += RadiusEdit_EditValueChanged;
                RadiusUnit.SelectedValueChanged += RadiusUnit_SelectedValueChanged;

                // Setup redraw
                OffsetEdit.EditValueChanged += OffsetEdit_EditValueChanged;
                ClockwiseRadio.CheckedChanged += ClockwiseRadio_CheckedChanged;
                RotationEdit.SelectedIndexChanged += RotationEdit_SelectedIndexChanged;
                AlignmentEdit.SelectedIndexChanged += AlignmentEdit_SelectedIndexChanged;

                // Draw
                this.preview();
            }
            finally
            {
                // Releases follow the order of the finally block; circle and the items kept in
                // shapes are left alive because the dialog still uses them.
                if (parentShapes != null)
                {
                    Marshal.ReleaseComObject(parentShapes);
                }

                if (parent != null)
                {
                    Marshal.ReleaseComObject(parent);
                }

                if (fill != null)
                {
                    Marshal.ReleaseComObject(fill);
                }

                if (lineColor != null)
                {
                    Marshal.ReleaseComObject(lineColor);
                }

                if (line != null)
                {
                    Marshal.ReleaseComObject(line);
                }

                if (shape != null)
                {
                    Marshal.ReleaseComObject(shape);
                }

                if (shapeRange != null)
                {
                    Marshal.ReleaseComObject(shapeRange);
                }

                if (selection != null)
                {
                    Marshal.ReleaseComObject(selection);
                }

                if (window != null)
                {
                    Marshal.ReleaseComObject(window);
                }
            }
        }

        /// <summary>
        /// The arranged shapes are released whatever the result; circle is released last, after it
        /// is used by the OK branch.
        /// </summary>
        private void ArrangeCircularForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (shapes != null)
            {
                foreach (PowerPoint.Shape item in shapes)
                {
                    Marshal.ReleaseComObject(item);
                }
            }

            if (circle != null)
            {
                // Only an OK close hides the outline and groups. On any other close the circle and
                // the moved shapes stay on the slide as they are.
                if(this.DialogResult == DialogResult.OK)
                {
                    PowerPoint.LineFormat line = null;
                    PowerPoint.DocumentWindow window = null;
                    PowerPoint.Selection selection = null;
                    PowerPoint.ShapeRange shapeRange = null;
                    PowerPoint.Shape group = null;
                    try
                    {
                        // A new circle, or a reused one whose outline was hidden, gets its outline
                        // hidden again.
                        if (this.hideCircle)
                        {
                            line = this.circle.Line;
                            line.Visible = MsoTriState.msoFalse;
                        }

                        // Select arrange circular
                        this.circle.Select(MsoTriState.msoFalse);
                        window = PowerPointHelpers.PptApp.ActiveWindow;
                        selection = window.Selection;
                        shapeRange = selection.ShapeRange;
                        group = shapeRange.Group();
                        group.Select();
                    }
                    finally
                    {
                        if (group != null)
                        {
                            Marshal.ReleaseComObject(group);
                        }

                        if (shapeRange != null)
                        {
                            Marshal.ReleaseComObject(shapeRange);
                        }

                        if (selection != null)
                        {
                            Marshal.ReleaseComObject(selection);
                        }

                        if (window != null)
                        {
                            Marshal.ReleaseComObject(window);
                        }

                        if (line != null)
                        {
                            Marshal.ReleaseComObject(line);
                        }
                    }
                }

                Marshal.ReleaseComObject(circle);
            }
        }

        /// <summary>
        /// CloseButton has DialogResult Cancel, so FormClosed skips the grouping branch.
        /// </summary>
        private void CloseButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// OkButton has DialogResult OK, so the FormClosed that Close raises takes the grouping
        /// branch.
        /// </summary>
        private void OkButton_Click(object sender, EventArgs e)
        {
            // Redraw
            this.preview();

            // Test circle
            if (circle != null)
            {
                PowerPoint.Tags tags = null;
                try
                {
                    // The XML written here is read back in Load. Rotation and alignment are stored
                    // as combo box indexes and the direction as "1" or "0", so changing item order
                    // changes what saved tags mean.
                    SafeXmlDocument xmlDataDoc = new SafeXmlDocument();
                    System.Xml.XmlElement xmlDataEl = xmlDataDoc.CreateElement("rendavo");
                    xmlDataDoc.AppendChild(xmlDataEl);
                    xmlDataEl.SetAttribute("offset", OffsetEdit.EditValue.ToString());
                    xmlDataEl.SetAttribute("clockwise", ClockwiseRadio.Checked ? "1" : "0");
                    xmlDataEl.SetAttribute("rotation", RotationEdit.SelectedIndex.ToString());
                    xmlDataEl.SetAttribute("alignment", AlignmentEdit.SelectedIndex.ToString());

                    tags = circle.Tags;
                    tags.Add(TAG_NAME, xmlDataDoc.OuterXml);
                }
                finally
                {
                    if (tags != null)
                    {
                        Marshal.ReleaseComObject(tags);
                    }
                }
            }

            this.Close();
        }
    }
    #endregion

    #region Methods
    public partial class ArrangeCircularForm : XtraForm
    {
        /// <summary>
        /// Draws a guide circle and updates the position and rotation of the arranged objects.
        /// </summary>
        private void preview()
        {
            // Prepare
            float radius = (float)PowerPointHelpers.ToPoints(RadiusEdit.Value, (string)RadiusUnit.EditValue);
            double offsetR = (int)OffsetEdit.Value * Math.PI * 2d / 360d;
            float offsetD = (int)OffsetEdit.Value;
            // The circle is resized about the fixed center, so it grows or shrinks in place.
            this.circle.Width = 2f * radius;
            this.circle.Height = this.circle.Width;
            this.circle.Left = center.X - radius;
            this.circle.Top = center.Y - radius;

            // Reset rotation for all shapes
            foreach (PowerPoint.Shape shape in shapes)
            {
                // Rotation is reset to 0 first, so that with rotation None a shape loses any
                // rotation from an earlier preview.
                PowerPointHelpers.TryRotateShape(shape, 0f);
            }

            // Cache some values
            int shapesCount = this.shapes.Count;
            AlignmentType alignment = (AlignmentType)this.AlignmentEdit.SelectedIndex;
            RotationType rotation = (RotationType)this.RotationEdit.SelectedIndex;

            // Update position and rotation for all shapes
            for (int i = 0; i < shapesCount; i++) {
                // Calculate
                int direction = this.ClockwiseRadio.Checked ? 1 : -1;
                // The −π/2 term puts slot 0 at the top of the circle, since y grows downward.
                // Example with 4 shapes, clockwise, offset 0: i = 0 gives −π/2, the top point; i =
                // 1 gives 0, the right point. angleD is then 0 and 90 degrees, each shape's angle
                // measured from the top.
                double angleR = (2 * Math.PI) / (double)(shapesCount) * (double)i * direction - (Math.PI / 2d) + offsetR;
                float angleD = ((360f / (float)shapesCount) * i * direction) + offsetD;
                float x = this.center.X + radius * (float)Math.Cos(angleR);
                float y = this.center.Y + radius * (float)Math.Sin(angleR);

                // Apply alignment
                switch (alignment)
                {
                    case AlignmentType.Inside:
                        // A point half the shape's height above the circle point is turned about
                        // that point by angleD + 180. At the top slot this gives (x, y + h/2), so
                        // the shape's center sits half its height inside the circle.
                        PointF inner = GetRotatedPoint(angleD + 180f, new PointF(x, y - shapes[i].Height/2f), new PointF(x, y));
                        shapes[i].Left = inner.X - shapes[i].Width / 2f;
                        shapes[i].Top = inner.Y - shapes[i].Height / 2f;
                        break;
                    case AlignmentType.Center:
                        // The shape's center is placed exactly on the circle point.
                        shapes[i].Left = x - shapes[i].Width / 2f;
                        shapes[i].Top = y - shapes[i].Height / 2f;
                        break;
                    case AlignmentType.Outside:
                        // The same half-height point is turned by angleD alone. At the top slot it
                        // stays at (x, y − h/2); at the right slot, 90 degrees, it moves to (x +
                        // h/2, y). Either way the shape sits just outside the circle.
                        PointF outer = GetRotatedPoint(angleD, new PointF(x, y - shapes[i].Height/2f), new PointF(x, y));
                        shapes[i].Left = outer.X - shapes[i].Width / 2f;
                        shapes[i].Top = outer.Y - shapes[i].Height / 2f;
                        break;
                }

                // Apply rotation
                switch (rotation)
                {
                    case RotationType.Readable:
                        // An angle strictly between 90 and 270 would show the shape upside down,
                        // so it is turned a further half circle. Example: 120 becomes 300 and 180
                        // becomes 360; 90 and 270 are kept.
                        float normalized = NormalizeRotation(angleD);
                        if (normalized > 90f && normalized < 270f)
                        {
                            angleD = angleD + 180f;
                        }
                        PowerPointHelpers.TryRotateShape(shapes[i], angleD);
                        break;
                    // Full turns each shape by its own position angle. None matches neither case
                    // and keeps the reset rotation of 0.
                    case RotationType.Full:
                        PowerPointHelpers.TryRotateShape(shapes[i], angleD);
                        break;
                }
            }
        }

        /// <summary>
        /// Adds or subtracts whole turns until the angle lies from 0 to 360 inclusive. Example: −90
        /// gives 270, 450 gives 90, and 360 stays 360.
        /// </summary>
        private float NormalizeRotation(float angle)
        {
            while (angle > 360f)
            {
                angle -= 360f;
            }

            while (angle < 0f)
            {
                angle += 360f;
            }

            return angle;
        }

        /// <summary>
        /// Turns pf by r degrees about c using a System.Drawing matrix. With y growing downward, a
        /// positive r turns clockwise on screen. Example: r = 90 maps a point 10 above c to a point
        /// 10 to the right of c.
        /// </summary>
        public PointF GetRotatedPoint(float r, PointF pf, PointF c)
        {
            PointF[] point = new PointF[] { pf };
            System.Drawing.Drawing2D.Matrix matrix = new System.Drawing.Drawing2D.Matrix();
            matrix.RotateAt(r, c);
            matrix.TransformPoints(point);
            return new PointF(point[0].X, point[0].Y);
        }

        private void populateAlignmentEdit()
        {
            this.AlignmentEdit.Properties.Items.Add(resources.GetString("AlignmentType_Inside"));
            this.AlignmentEdit.Properties.Items.Add(resources.GetString("AlignmentType_Center"));
            this.AlignmentEdit.Properties.Items.Add(resources.GetString("AlignmentType_Outside"));
            // Defaults to Center (index 1), which is also the fallback used when saved settings
            // are read.
            this.AlignmentEdit.SelectedIndex = 1;
        }

        /// <summary>
        /// noNone true leaves only Full and Readable, so index 2 (None) cannot be chosen; Inside
        /// and Outside alignments use this.
        /// </summary>
        private void populateRotationEdit(bool noNone = false)
        {
            // Clearing first keeps repeated calls from adding duplicate items.
            RotationEdit.Properties.Items.Clear();
            this.RotationEdit.Properties.Items.Add(resources.GetString("RotationType_Full"));
            this.RotationEdit.Properties.Items.Add(resources.GetString("RotationType_Readable"));
            if (!noNone)
            {
                this.RotationEdit.Properties.Items.Add(resources.GetString("RotationType_None"));
            }

            // Falls back to Full only when the current value no longer matches any item; callers
            // that need a specific choice set SelectedIndex afterwards.
            if (RotationEdit.SelectedIndex == -1)
            {
                RotationEdit.SelectedIndex = 0;
            }
        }
    }
    #endregion

    #region Editors
    public partial class ArrangeCircularForm : XtraForm
    {
        /// <summary>
        /// Both values are read before repopulating, because refilling the list can change
        /// RotationEdit.SelectedIndex.
        /// </summary>
        private void AlignmentEdit_SelectedIndexChanged(object sender, EventArgs e)
        {
            AlignmentType alignment = (AlignmentType)AlignmentEdit.SelectedIndex;
            RotationType rotation = (RotationType)RotationEdit.SelectedIndex;

            if (alignment == AlignmentType.Inside || alignment == AlignmentType.Outside)
            {
                // Populate RotationEdit (without the None option)
                this.populateRotationEdit(true);

                // None does not exist in the two-item list, so it becomes Full; Full and Readable
                // keep their indexes.
                if (rotation == RotationType.None)
                {
                    RotationEdit.SelectedIndex = 0;
                }
                else
                {
                    RotationEdit.SelectedIndex = (int)rotation;
                }
            }
            else
            {
                // Populate RotationEdit (with the None option)
                this.populateRotationEdit(false);
                // Center gets the full three-item list back, and the previous choice, including
                // None, is restored.
                RotationEdit.SelectedIndex = (int)rotation;
            }

            // Redraw contents
            this.preview();
        }

        /// <summary>
        /// Choosing None forces Center and locks alignment, because the inside and outside offsets
        /// are tied to rotating shapes. Setting AlignmentEdit here can also run its handler and a
        /// preview.
        /// </summary>
        private void RotationEdit_SelectedIndexChanged(object sender, EventArgs e)
        {
            RotationType rotation = (RotationType)RotationEdit.SelectedIndex;

            if (rotation == RotationType.None)
            {
                AlignmentEdit.SelectedIndex = 1;
            }

            AlignmentEdit.ReadOnly = rotation == RotationType.None;

            // Redraw contents
            this.preview();
        }

        /// <summary>
        /// Each of these three handlers only redraws; the editors' values are read inside preview.
        /// </summary>
        private void RadiusEdit_EditValueChanged(object sender, EventArgs e)
        {
            this.preview();
        }

        private void OffsetEdit_EditValueChanged(object sender, EventArgs e)
        {
            this.preview();
        }

        private void ClockwiseRadio_CheckedChanged(object sender, EventArgs e)
        {
            this.preview();
        }

        /// <summary>
        /// The displayed number is converted from the previous unit to the new one, so the radius
        /// in points, and the circle, stay the same. Example: 2.54 cm becomes 1 in. The changed
        /// value also fires RadiusEdit_EditValueChanged, which redraws.
        /// </summary>
        private void RadiusUnit_SelectedValueChanged(object sender, EventArgs e)
        {
            // Convert displayed value
            this.RadiusEdit.Value = PowerPointHelpers.ConvertUnit(this.RadiusEdit.Value, (string)RadiusUnit.OldEditValue, (string)RadiusUnit.EditValue);

            // Update maximum of the radius edit
            this.RadiusEdit.Properties.MaxValue = PowerPointHelpers.ConvertUnit(56, "in", (string)RadiusUnit.EditValue);

            // Validate unit
            RadiusUnit.DoValidate();
        }
    }
    #endregion
}
