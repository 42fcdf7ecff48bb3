/*
 * Edits indicator smart elements from one toolbar. Populate fills the shape, enumeration, size and
 * direction pickers from the Xml settings and the last selected element. UpdateValues copies that
 * last element's state into the editors, and each editor's change handler writes its new value to
 * every element in SmartElements. The shared Updating flag is set while editors are filled from
 * code, so those changes are not written back to the elements as user edits.
 */
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using telteZo.Helpers;
using telteZo.Modules.SmartElements.Elements;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace telteZo.Modules.SmartElements.Forms
{
    public partial class IndicatorSmartElementsBar : SmartElementsBar
    {
        public IndicatorSmartElementsBar() : base()
        {
            InitializeComponent();
            // Accepts an empty entry, up to three digits, or one to three digits followed by a
            // separator and at most one decimal digit, e.g. "12" or "12.5".
            SizeEdit.Properties.Mask.EditMask = @"(\d{0,3})|(\d{1,3}\R.\d?)";
            SizeEdit.Properties.Mask.MaskType = MaskType.RegEx;
            SizeEdit.Properties.Mask.ShowPlaceHolders = false;
            DirectionEdit.ToolTip = resources.GetString("DirectionEdit_ToolTip");
        }
        //- - -
        public override void Populate()
        {
            if (Xml != null)
            {
                var ShowOnQuad = true;
                // The color editor is shown unless the 'on' element's fill is visible and carries
                // a non-empty foreColor attribute.
                var el_on = Xml.SelectSingleNode("elements/element[@name='on']") as XmlElement;
                if (el_on != null)
                {
                    var el_fill = el_on.SelectSingleNode("fill") as XmlElement;
                    if (el_fill != null && FileHelpers.ParseBool(el_fill.GetAttribute("visible"), false) && el_fill.HasAttribute("foreColor"))
                        ShowOnQuad = String.IsNullOrEmpty(el_fill.GetAttribute("foreColor"));
                }
                ShowColorEdit = ShowOnQuad;
                if (ShowColorEdit)
                {
                    AddColorEdit();
                    ColorEdit.ToolTip = resources.GetString("ColorEdit_ToolTip");
                }
                // i counts only accepted shapes, so each item's image index points at the image
                // just appended to ShapeImages.
                int i = 0;
                foreach (XmlElement el_s in Xml.SelectNodes("shapes/value"))
                {
                    String Id = el_s.GetAttribute("id");
                    MsoAutoShapeType ShapeType;
                    // An id such as "Oval" is accepted only if msoShapeOval is a member of
                    // MsoAutoShapeType; other ids add neither an image nor an item.
                    if (!String.IsNullOrWhiteSpace(Id) && Enum.TryParse($"msoShape{Id}", out ShapeType))
                    {
                        ShapeImages.AddImage((System.Drawing.Image)resources.GetObject($"Indicator{Id}_Image"));
                        var newItem = new ImageComboBoxItem(i);
                        newItem.Value = ShapeType;
                        ShapeEdit.Properties.Items.Add(newItem);
                        i++;
                    }
                }
                AddColorEditOff();
            }
            // The item order fixes the meaning of SelectedIndex, which is stored directly as
            // EnumerationType (0 is the empty entry). These items are added even when Xml is null.
            EnumerationEdit.Properties.Items.Add("");
            EnumerationEdit.Properties.Items.Add("1,2,3");
            EnumerationEdit.Properties.Items.Add("A,B,C");
            EnumerationEdit.Properties.Items.Add("a,b,c");
            EnumerationEdit.Properties.Items.Add("١,٢,٣");
            PopulateSizes(SizeEdit);
            PopulateDirection();
        }
        //- - -
        public override void UpdateValues()
        {
            Updating = true;
            // Only the last selected element is read; the editors show its values for the whole
            // selection.
            var el = SmartElements.LastOrDefault() as IndicatorSmartElement;
            if (el != null && el.Shape != null)
            {
                // A rotated shape is reset to zero rotation and redrawn before its values are
                // read.
                if (el.Shape.Rotation != 0)
                {
                    el.Shape.Rotation = 0;
                    el.Update();
                }
                CountEdit.Value = el.Count;
                // The maximum is raised to Count before Value is set, so a value above the
                // previous maximum fits the new range.
                BarEdit.Properties.Maximum = el.Count;
                BarEdit.Value = el.Value;
                // msoShapeMixed clears the shape picker instead of selecting an item.
                if (el.AutoShapeType != MsoAutoShapeType.msoShapeMixed) ShapeEdit.EditValue = el.AutoShapeType;
                else ShapeEdit.EditValue = null;
                EnumerationEdit.SelectedIndex = el.EnumerationType;
                // "0.#" turns 12.25 into "12.3" and 12 into "12", matching the one-decimal size
                // mask.
                SizeEdit.EditValue = el.Size.ToString("0.#");
                UpdateColors(el.Color, false);
                UpdateColorsOff(el.ColorOff);
                LockControls(el.Shape, Flow.Controls);
            }
            Updating = false;
        }
        //- - -
        void CountEdit_EditValueChanged(object sender, EventArgs e)
        {
            if (Updating)
                return;
            // A hidden track bar is shown and the bar resized before its maximum follows the new
            // count.
            if (!BarEdit.Visible)
            {
                BarEdit.Visible = true;
                UpdateSize();
            }
            BarEdit.Properties.Maximum = Convert.ToInt32(CountEdit.EditValue);
            int count = (int)CountEdit.Value;
            foreach (IndicatorSmartElement el in SmartElements)
                el.Count = count;
        }
        //- - -
        void CountEdit_EditValueChanging(object sender, ChangingEventArgs e)
        {
            // Typed "" or "0" is cancelled, keeping the count at 1 or more; non-string values pass
            // through unchecked.
            String newValue = e.NewValue as String;
            if (newValue != null)
            {
                if (newValue == "" || newValue == "0")
                    e.Cancel = true;
            }
        }
        //- - -
        void BarEdit_EditValueChanged(object sender, EventArgs e)
        {
            if (Updating)
                return;
            foreach (IndicatorSmartElement el in SmartElements)
                el.Value = BarEdit.Value;
        }
        //- - -
        void ShapeEdit_EditValueChanged(object sender, EventArgs e)
        {
            if (Updating)
                return;
            foreach (IndicatorSmartElement el in SmartElements)
                el.AutoShapeType = (MsoAutoShapeType)ShapeEdit.EditValue;
        }
        //- - -
        void SizeEdit_EditValueChanged(object sender, EventArgs e)
        {
            if (Updating)
                return;
            Single size;
            // Text that does not parse in the current culture leaves every element's size
            // unchanged.
            if (Single.TryParse(SizeEdit.EditValue as String, out size))
                foreach (IndicatorSmartElement el in SmartElements)
                    el.Size = size;
        }
        //- - -
        void PopulateDirection()
        {
            var el = SmartElements.LastOrDefault() as IndicatorSmartElement;
            if (el != null)
            {
                // The previous flag is restored, so a call during an update does not clear the
                // caller's Updating state.
                var wasUpdating = Updating;
                Updating = true;
                // RightToLeft with Vertical gives index 3 (Down), RightToLeft alone 2 (Left),
                // Vertical alone 1 (Up), neither 0 (Right).
                if (el.RightToLeft)
                    DirectionEdit.SelectedIndex = el.Vertical ? 3 : 2;
                else
                    DirectionEdit.SelectedIndex = el.Vertical ? 1 : 0;
                Updating = wasUpdating;
            }
        }
        //- - -
        enum IndicatorBarDirection
        {
            /// <summary>
            /// SelectedIndex is cast straight to this enum, so the member order must match
            /// DirectionEdit's four items.
            /// </summary>
            Right,
            Up,
            Left,
            Down
        }
        //- - -
        void DirectionEdit_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Updating)
                return;
            IndicatorBarDirection Direction = (IndicatorBarDirection)DirectionEdit.SelectedIndex;
            // Down (3) sets both Vertical and RightToLeft; Up (1) sets only Vertical; Right (0)
            // sets neither.
            Boolean Vertical = Direction == IndicatorBarDirection.Up || Direction == IndicatorBarDirection.Down;
            Boolean RightToLeft = Direction == IndicatorBarDirection.Left || Direction == IndicatorBarDirection.Down;
            foreach (IndicatorSmartElement el in SmartElements)
            {
                el.Vertical = Vertical;
                el.RightToLeft = RightToLeft;
                // Each element's XML is saved with the new flags before its direction is applied
                // to the shape.
                el.SaveXml();
                el.UpdateDirection();
            }
        }
        //- - -
        void EnumerationEdit_EditValueChanged(object sender, EventArgs e)
        {
            if (Updating)
                return;
            int type = EnumerationEdit.SelectedIndex;
            foreach (IndicatorSmartElement el in SmartElements)
                el.EnumerationType = type;
        }
    }
}
