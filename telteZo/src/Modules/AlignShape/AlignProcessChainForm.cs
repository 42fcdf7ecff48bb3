/*
 * Aligns a chain of process arrows selected in the active PowerPoint window and shows every change
 * live on the slide. The constructor gathers the arrows and records their geometry
 * (InitializeArrows), fills the angle, space and size editors from the master arrow (GetDefaults),
 * then runs ApplyChanges once. After that, each editor change reruns ApplyChanges in stretch mode,
 * and the Distribute button runs its equal-length mode. Apply keeps the slide as it is, while
 * Cancel undoes and restores the recorded geometry; both release the held COM references. The
 * defaults flag keeps ApplyChanges idle until GetDefaults has finished, because filling the
 * editors raises their change events.
 */
using DevExpress.XtraEditors;
using telteZo.Helpers;
using telteZo.Resources.Modules.AlignShape;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using EE = Microsoft.Office.Core;
using telteZo.Resources;
using System.Runtime.InteropServices;
using System.Drawing;
using telteZo.Properties;

namespace telteZo.Modules.AlignShape
{
    public partial class AlignProcessChainForm : XtraForm
    {
        private PowerPoint.DocumentWindow actWnd;
        private PowerPoint.Selection sel;
        /// <summary>
        /// Holds the shapes picked inside a group when the selection has a child range, and
        /// otherwise the top-level selection.
        /// </summary>
        private PowerPoint.ShapeRange shprng;
        private PowerPoint.Shape mshp;
        /// <summary>
        /// This is the arrow added last, before sorting. Its rotation picks the axis and direction
        /// of the chain, and its Top or Left is the line every arrow is aligned to.
        /// </summary>
        private RotatedShape masterShape;
        /// <summary>
        /// InitializeArrows sorts this list from tail to head, so index 0 is the first arrow along
        /// the flow and Last() is the head.
        /// </summary>
        private List<RotatedShape> arrows = new List<RotatedShape>();
        /// <summary>
        /// Holds the Left, Top, Width, Height and angle of each arrow in the same order as arrows,
        /// so Cancel restores arrow i from entry i.
        /// </summary>
        private readonly List<(float Left, float Top, float Width, float Height, double Angle)> originals =
            new List<(float Left, float Top, float Width, float Height, double Angle)>();
        /// <summary>
        /// Stays false while GetDefaults writes the editors, so the EditValueChanged events that
        /// writing raises do not reshape the arrows with half-filled values.
        /// </summary>
        private bool defaults = false;

        public AlignProcessChainForm()
        {
            InitializeComponent();
            Logo.Image = UiHelpers.GetLogo(Handle, false);
            // Must run before the label texts and GetDefaults below, because they read masterShape
            // and mshp, which are set here.
            InitializeArrows();
            Text = resources.GetString("Form_Text");
            Heading.Text = resources.GetString("Heading_Text");
            AngleLabel.Text = resources.GetString("AngleLabel_Text");
            SpaceLabel.Text = resources.GetString("SpaceLabel_Text");
            DistributeButton.Text = resources.GetString("DistributeButton_Text");
            OkButton.Text = resources.GetString("OkButton_Text");
            CloseButton.Text = resources.GetString("CloseButton_Text");
            // Rotation 0 or 180 means a horizontal chain: the size editor then sets height across
            // the flow and Distribute acts on width along it. For 90 or 270 the two labels swap.
            if((int)masterShape.Rotation % 180 == 0)
            {
                SizeLabel.Text = resources.GetString("Arrow_Height");
                DistributeLabel.Text = resources.GetString("Arrow_Width");
            }
            else
            {
                SizeLabel.Text = resources.GetString("Arrow_Width");
                DistributeLabel.Text = resources.GetString("Arrow_Height");
            }
            // Buttons are sized to fit their localized text, and the two dialog buttons get 10
            // extra pixels.
            DistributeButton.Width = DistributeButton.CalcBestSize().Width;
            OkButton.Width = OkButton.CalcBestSize().Width + 10;
            CloseButton.Width = CloseButton.CalcBestSize().Width + 10;
            // GetDefaults fills the editors with centimetre values and sets defaults, so the
            // ApplyChanges call after it reshapes the arrows at once.
            GetDefaults();
            ApplyChanges();
            string uom = UiHelpers.UnitOfMeasurement;
            if (uom != "cm")
            {
                SizeUnit.EditValue = uom;
                SpaceUnit.EditValue = uom;
            }
            // Both length editors are capped at 56 inches, expressed in whichever unit is now
            // shown.
            SpaceEdit.Properties.MaxValue = PowerPointHelpers.ConvertUnit(56m, "in",
                SpaceUnit.EditValue.ToString());
            SizeEdit.Properties.MaxValue = PowerPointHelpers.ConvertUnit(56m, "in",
                SizeUnit.EditValue.ToString());
        }

        private void InitializeArrows()
        {
            actWnd = PowerPointHelpers.PptApp.ActiveWindow;
            sel = actWnd.Selection;
            shprng = sel.HasChildShapeRange ? sel.ChildShapeRange : sel.ShapeRange;
            // Each member of a selected group is tested on its own, so arrows inside groups join
            // the chain while other group members are skipped.
            foreach (PowerPoint.Shape shp in shprng)
            {
                if (shp.Type == EE.MsoShapeType.msoGroup)
                {
                    foreach (PowerPoint.Shape item in PowerPointHelpers.GetGroupItems(shp))
                    {
                        if (PowerPointHelpers.IsProcessArrow(item))
                        {
                            arrows.Add(new RotatedShape(item));
                        }
                    }
                    continue;
                }
                if (PowerPointHelpers.IsProcessArrow(shp))
                {
                    arrows.Add(new RotatedShape(shp));
                }
            }
            // Needs at least one process arrow, because Last throws on an empty list.
            masterShape = arrows.Last();
            mshp = masterShape.Shape;
            // Orders the chain by the master's rotation: 90 sorts by ascending Top, 180 by
            // descending Left, 270 by descending Top, and any other value by ascending Left. Equal
            // positions compare as 0.
            arrows.Sort((shp1, shp2) => ((int)masterShape.Rotation) switch
            {
                90 => shp1.Top == shp2.Top ? 0 : shp1.Top < shp2.Top ? -1 : 1,
                180 => shp1.Left == shp2.Left ? 0 : shp1.Left > shp2.Left ? -1 : 1,
                270 => shp1.Top == shp2.Top ? 0 : shp1.Top > shp2.Top ? -1 : 1,
                _ => shp1.Left == shp2.Left ? 0 : shp1.Left < shp2.Left ? -1 : 1
            });
            // Recorded after the sort so the entries line up with the sorted arrows.
            foreach (RotatedShape arrow in arrows)
            {
                originals.Add((arrow.Shape.Left, arrow.Shape.Top, arrow.Shape.Width, arrow.Shape.Height,
                    PowerPointHelpers.GetAngle(arrow.Shape)));
            }
        }

        private void CleanUp()
        {
            // Releases each arrow's COM reference, then the master, range, selection and window;
            // each closing button calls this once.
            foreach (RotatedShape arrow in arrows)
            {
                Marshal.ReleaseComObject(arrow.Shape);
            }
            Marshal.ReleaseComObject(mshp);
            Marshal.ReleaseComObject(shprng);
            Marshal.ReleaseComObject(sel);
            Marshal.ReleaseComObject(actWnd);
        }

        private void GetDefaults()
        {
            // Maps GetAngle's radians onto the editor's 90–180 scale as 180 − angle·360/π, capped
            // so the result never drops below 90; ApplyChanges reverses this mapping. Example: π/8
            // gives 45, so the editor shows 135.
            AngleEdit.EditValue = 180d - Math.Min(Math.Round(PowerPointHelpers.GetAngle(mshp) * 360 / Math.PI), 90d);
            // The height is written in centimetres, matching the unit the editors start in.
            SizeEdit.EditValue = PowerPointHelpers.PointsToCentimeters(mshp.Height);
            float overlap = CalculateOverlap(mshp.Width, mshp.Height, PowerPointHelpers.GetAngle(mshp));
            float neighbor = 0f;
            // A default space is taken only when two consecutive gaps are positive and agree
            // within 0.01 pt, so at least three arrows are needed. Otherwise SpaceEdit keeps its
            // designer value of 0.
            for (int i = 1; i < arrows.Count; i++)
            {
                float space = 0f;
                switch ((int)masterShape.Rotation)
                {
                    case 0:
                        // Space counts the overlap in: with Left 0 and 110, width 100 and overlap
                        // 10, the space is 110 − 0 − 100 + 10 = 20.
                        space = arrows[i].Left - arrows[i - 1].Left - arrows[i - 1].Width + overlap;
                        break;
                    case 90:
                        space = arrows[i].Top - arrows[i - 1].Top - arrows[i - 1].Height + overlap;
                        break;
                    case 180:
                        // For 180 and 270 the arrows run backwards, so the previous arrow lies
                        // beyond the current one on the axis and their roles swap.
                        space = arrows[i - 1].Left - arrows[i].Left - arrows[i].Width + overlap;
                        break;
                    case 270:
                        space = arrows[i - 1].Top - arrows[i].Top - arrows[i].Height + overlap;
                        break;
                }
                if (space > 0 && neighbor > 0 && Math.Abs(neighbor - space) < 0.01)
                {
                    SpaceEdit.EditValue = PowerPointHelpers.PointsToCentimeters(neighbor);
                    break;
                }
                neighbor = space;
            }
            defaults = true;
        }

        private void ApplyChanges(bool distribute = false)
        {
            if (!defaults) return;
            // Reverses GetDefaults' mapping: editor value A becomes |A − 180|/360·π radians, so 90
            // gives π/4 and 180 gives 0.
            double angle = Math.Abs((double)AngleEdit.Value - 180) / 360 * Math.PI;
            float size = (float)PowerPointHelpers.ToPoints(SizeEdit.Value, SizeUnit.EditValue.ToString());
            float space = (float)PowerPointHelpers.ToPoints(SpaceEdit.Value, SpaceUnit.EditValue.ToString());
            // Distribute mode keeps the chain's overall extent, gives every arrow the same length
            // and spaces the arrows evenly.
            if (distribute)
            {
                float width;
                // The extent runs from the tail arrow's start to the head arrow's far end along
                // the chain's axis.
                switch ((int)masterShape.Rotation)
                {
                    case 90:
                        width = arrows.Last().Top + arrows.Last().Height - arrows[0].Top;
                        break;
                    case 180:
                        width = arrows[0].Left + arrows[0].Width - arrows.Last().Left;
                        break;
                    case 270:
                        width = arrows[0].Top + arrows[0].Height - arrows.Last().Top;
                        break;
                    default:
                        width = arrows.Last().Left + arrows.Last().Width - arrows[0].Left;
                        break;
                }
                float overlap = CalculateOverlap(width, size, angle);
                // The extent is n arrows of width+overlap each plus n−1 box gaps of space−overlap,
                // which reduces to n·width + (n−1)·space + overlap. Example: extent 330, three
                // arrows, space 10 and overlap 15 give (330 − 20 − 15)/3 ≈ 98.33.
                width = (width - (arrows.Count - 1) * space - overlap) / arrows.Count;
                // Resizes the end arrow whose outer edge would otherwise move, shifting its Left
                // or Top so the chain's outer edge stays where it was.
                switch ((int)masterShape.Rotation)
                {
                    case 90:
                        arrows.Last().Top += arrows.Last().Height - width - overlap;
                        arrows.Last().Height = width + overlap;
                        break;
                    case 180:
                        arrows[0].Left += arrows[0].Width - width - overlap;
                        arrows[0].Shape.Width = width + overlap;
                        arrows.Last().Shape.Width = width + overlap;
                        break;
                    case 270:
                        // The size is set first, because resizing a turned shape moves its box;
                        // the tail's bottom and the head's top are then put back.
                        float bottom = arrows[0].Bottom;
                        float top = arrows.Last().Top;
                        arrows[0].Height = width + overlap;
                        arrows[0].Top = bottom - width - overlap;
                        arrows.Last().Height = width + overlap;
                        arrows.Last().Top = top;
                        break;
                    default:
                        arrows.Last().Left += arrows.Last().Width - width - overlap;
                        arrows.Last().Width = width + overlap;
                        break;
                }
                // Middle arrows are placed at fixed steps of width+space from arrows[0], while the
                // first and last keep the positions set above.
                for (int i = 0; i < arrows.Count; i++)
                {
                    RotatedShape shape = arrows[i];
                    shape.Shape.Width = width + overlap;
                    switch ((int)masterShape.Rotation)
                    {
                        case 0:
                            if (i > 0 && i < arrows.Count - 1)
                            {
                                shape.Left = arrows[0].Left + i * (width + space);
                            }
                            shape.Top = masterShape.Top;
                            shape.Height = size;
                            break;
                        case 90:
                            if (i > 0 && i < arrows.Count - 1)
                            {
                                shape.Top = arrows[0].Top + i * (width + space);
                            }
                            shape.Left = masterShape.Left;
                            shape.Width = size;
                            break;
                        case 180:
                            if (i > 0 && i < arrows.Count - 1)
                            {
                                // With 180 the steps run leftwards from the right edge of
                                // arrows[0]: each arrow's Left is that edge minus one arrow length
                                // minus i steps.
                                shape.Left = arrows[0].Left + arrows[0].Width - width - overlap - i * (width + space);
                            }
                            shape.Top = masterShape.Top;
                            shape.Height = size;
                            break;
                        case 270:
                            if (i > 0 && i < arrows.Count - 1)
                            {
                                shape.Top = arrows[0].Top + arrows[0].Height - width - overlap - i * (width + space);
                            }
                            shape.Left = masterShape.Left;
                            shape.Width = size;
                            break;
                    }
                    PowerPointHelpers.SetAngle(shape.Shape, angle);
                }
                return;
            }
            // Stretch mode keeps each arrow's position along the axis and lengthens or shortens
            // every arrow but the last to reach the next one. The overlap comes from the master's
            // current length.
            float refOverlap = CalculateOverlap(mshp.Width, size, angle);
            for (int i = 0; i < arrows.Count; i++)
            {
                RotatedShape shape = arrows[i];
                switch ((int)masterShape.Rotation)
                {
                    case 0:
                        if (i < arrows.Count - 1)
                        {
                            // Example: Left 0, next Left 110, refOverlap 10 and space 20 give
                            // width 100, leaving a 10 pt box gap, which is space − overlap.
                            shape.Width = arrows[i + 1].Left - shape.Left + refOverlap - space;
                        }
                        shape.Top = masterShape.Top;
                        shape.Height = size;
                        break;
                    case 90:
                        if (i < arrows.Count - 1)
                        {
                            shape.Height = arrows[i + 1].Top - shape.Top + refOverlap - space;
                        }
                        shape.Left = masterShape.Left;
                        shape.Width = size;
                        break;
                    case 180:
                        if (i < arrows.Count - 1)
                        {
                            float width = shape.Left + shape.Width - arrows[i + 1].Left
                                - arrows[i + 1].Width + refOverlap - space;
                            // Moves Left by the change in width so the arrow's right edge stays
                            // fixed.
                            shape.Left -= width - shape.Width;
                            shape.Width = width;
                        }
                        shape.Top = masterShape.Top;
                        shape.Height = size;
                        break;
                    case 270:
                        if (i < arrows.Count - 1)
                        {
                            float height = shape.Top + shape.Height - arrows[i + 1].Top
                                - arrows[i + 1].Height + refOverlap - space;
                            // Moves Top by the change in height so the arrow's bottom edge stays
                            // fixed.
                            shape.Top -= height - shape.Height;
                            shape.Height = height;
                        }
                        shape.Left = masterShape.Left;
                        shape.Width = size;
                        break;
                }
                // The angle is applied to every arrow, the last one included.
                PowerPointHelpers.SetAngle(shape.Shape, angle);
            }
        }

        private float CalculateOverlap(float width, float height, double angle)
        {
            // Both branches come to height·tan(angle)/2 for positive sizes; for example, height 40
            // and angle π/4 give 20.
            if (width > height)
            {
                return Math.Min(height, width) * (float)Math.Tan(angle) / 2;
            }
            return Math.Min(height, width) * (float)Math.Tan(angle) / 2 * height / width;
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            // Cancel reverts the live preview by sending PowerPoint's Undo command and restoring
            // each arrow's original geometry before releasing the COM objects.
            PowerPointHelpers.ExecuteMso("Undo");
            // Size is restored before position, in keeping with the rule in ApplyChanges that
            // resizing a turned shape can move its box.
            for (int i = 0; i < arrows.Count; i++)
            {
                PowerPoint.Shape s = arrows[i].Shape;
                s.Width = originals[i].Width;
                s.Height = originals[i].Height;
                s.Left = originals[i].Left;
                s.Top = originals[i].Top;
                PowerPointHelpers.SetAngle(s, originals[i].Angle);
            }
            CleanUp();
            Close();
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            // The live preview has already reshaped the arrows, so Apply only releases the
            // references and closes.
            CleanUp();
            Close();
        }

        private void SpaceUnit_SelectedValueChanged(object sender, EventArgs e)
        {
            // Converts the current value from the previous unit to the new one so the length stays
            // the same. Setting Value raises EditValueChanged, so ApplyChanges reruns with an
            // equal length.
            SpaceEdit.Value = PowerPointHelpers.ConvertUnit(SpaceEdit.Value,
                SpaceUnit.OldEditValue.ToString(), SpaceUnit.EditValue.ToString());
            SpaceEdit.Properties.MaxValue = PowerPointHelpers.ConvertUnit(56m, "in",
                SpaceUnit.EditValue.ToString());
            SpaceUnit.DoValidate();
        }

        private void SizeUnit_SelectedValueChanged(object sender, EventArgs e)
        {
            SizeEdit.Value = PowerPointHelpers.ConvertUnit(SizeEdit.Value,
                SizeUnit.OldEditValue.ToString(), SizeUnit.EditValue.ToString());
            SizeEdit.Properties.MaxValue = PowerPointHelpers.ConvertUnit(56m, "in",
                SizeUnit.EditValue.ToString());
            SizeUnit.DoValidate();
        }

        private void EditValueChanged(object sender, EventArgs e)
        {
            // Any change of angle, space or size reruns stretch mode, never Distribute.
            ApplyChanges();
        }

        private void DistributeButton_Click(object sender, EventArgs e)
        {
            ApplyChanges(true);
        }
    }

    public partial class AlignProcessChainForm
    {
        /// <summary>
        /// One resource manager is shared by all instances; the constructor reads every localized
        /// caption from it by key.
        /// </summary>
        private static readonly CustomizableResourceManager resources =
            new CustomizableResourceManager(typeof(telteZo.Resources.Modules.AlignShape.AlignProcessChainForm));
    }
}
