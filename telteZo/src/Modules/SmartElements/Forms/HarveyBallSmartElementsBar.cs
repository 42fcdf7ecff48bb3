/*
 * The bar edits fill, diameter, area and colour of the selected Harvey balls. Populate reads the
 * custom flag from Xml and fills the size list, ball images and fill items; UpdateValues then
 * shows the last selected ball with the inherited Updating flag set so no handler writes back.
 * Edits chain through the controls: a fill item sets PercentEdit, whose handler writes Percent,
 * and an area entry sets SizeEdit, whose handler writes Size and refreshes the area. Digit and 'p'
 * shortcuts come from key presses on the combo and the bar, and from MdiClassMonitor key-ups while
 * the bar is shown.
 */
using telteZo.Helpers;
using telteZo.Modules.SmartElements.Elements;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace telteZo.Modules.SmartElements.Forms
{

    /// <summary>
    /// Toolbar for Harvey ball elements: fill in quarter steps or a custom percent, diameter or
    /// area, and colour. Edits apply to every selected element; the last one selected supplies the
    /// shown values.
    /// </summary>
    public class HarveyBallSmartElementsBar : SmartElementsBar
    {
        private System.ComponentModel.IContainer components = null;
        private FlowLayoutPanel Flow;
        private DevExpress.XtraEditors.ImageComboBoxEdit HarveyEdit;
        private DevExpress.XtraEditors.ComboBoxEdit SizeEdit;
        private DevExpress.XtraEditors.SpinEdit PercentEdit;
        private DevExpress.XtraEditors.SpinEdit AreaEdit;
        private DevExpress.Utils.ImageCollection HarveyImages;
        private DevExpress.XtraEditors.LabelControl SizeLabel;
        private DevExpress.XtraEditors.LabelControl AreaLabel;
        /// <summary>
        /// When true, a sixth "..." item (index 5) is offered for percentages that are not a
        /// multiple of 25.
        /// </summary>
        private bool custom = true;

        public HarveyBallSmartElementsBar()
        {
            InitializeComponent();
            // Turns on the inherited colour control; UpdateValues feeds it the shape's colour
            // through UpdateColors.
            this.ShowColorEdit = true;

            // Accepts up to three digits, optionally followed by a decimal separator and one more
            // digit, e.g. "12" or "12.5".
            this.SizeEdit.Properties.Mask.EditMask = @"(\d{0,3})|(\d{1,3}\R.\d?)";
            this.SizeEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.SizeEdit.Properties.Mask.ShowPlaceHolders = false;

            // These resource strings replace the designer's tooltip text for the two labels.
            this.SizeLabel.ToolTip = resources.GetString("SizeLabel_ToolTip");
            this.AreaLabel.ToolTip = resources.GetString("AreaLabel_ToolTip");
        }

        public override void Populate()
        {
            // Guards the edit handlers so that filling the controls does not write back to the
            // shapes.
            Updating = true;

            // The attribute is parsed with true as the fallback argument to ParseBool.
            custom = FileHelpers.ParseBool(this.Xml.GetAttribute("custom"), true);

            this.PopulateSizes(this.SizeEdit);

            // Images are added in fill order, 0% to 100%, so each item value below points at its
            // matching ball image.
            this.HarveyImages.AddImage((Image)resources.GetObject("HarveyBall0"));
            this.HarveyImages.AddImage((Image)resources.GetObject("HarveyBall25"));
            this.HarveyImages.AddImage((Image)resources.GetObject("HarveyBall50"));
            this.HarveyImages.AddImage((Image)resources.GetObject("HarveyBall75"));
            this.HarveyImages.AddImage((Image)resources.GetObject("HarveyBall100"));

            // Item values 0 to 4 are image indexes and equal SelectedIndex, so index * 25 gives
            // the percent.
            this.HarveyEdit.Properties.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem("0%", 0));
            this.HarveyEdit.Properties.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem("25%", 1));
            this.HarveyEdit.Properties.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem("50%", 2));
            this.HarveyEdit.Properties.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem("75%", 3));
            this.HarveyEdit.Properties.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem("100%", 4));

            if (custom)
            {
                // This item has no image value; it exists only when custom is true, so index 5 is
                // present only then.
                this.HarveyEdit.Properties.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem("..."));
            }

            Updating = false;
        }

        public override void UpdateValues()
        {
            Updating = true;

            if (this.SmartElements.LastOrDefault() is HarveyBallSmartElement shape && shape.Shape != null)
            {
                // Quarter values map to index Percent / 25, e.g. 75 gives 3; 0 and 100 take this
                // branch too.
                if (shape.Percent % 25 == 0)
                {
                    // The index is set only when it differs, because setting it raises
                    // EditValueChanged, whose handler resizes and moves the bar even while
                    // Updating.
                    if (HarveyEdit.SelectedIndex != shape.Percent / 25)
                    {
                        HarveyEdit.SelectedIndex = shape.Percent / 25;
                    }
                }
                else if (shape.Percent > 0 && shape.Percent < 100)
                {
                    // A percent inside 0 to 100 that is not a quarter, e.g. 30, selects the custom
                    // item.
                    if (HarveyEdit.SelectedIndex != 5)
                    {
                        HarveyEdit.SelectedIndex = 5;
                    }
                }
                else if (HarveyEdit.EditValue != null)
                {
                    // Any other value clears the combo.
                    HarveyEdit.EditValue = null;
                }

                PercentEdit.EditValue = shape.Percent;
                // "0.#" keeps at most one decimal, e.g. 12 shows "12" and 12.5 shows "12.5", which
                // fits SizeEdit's mask.
                SizeEdit.EditValue = shape.Size.ToString("0.#");
                // Area of a circle from the diameter, e.g. size 10 gives pi * 5 * 5, about 78.5.
                AreaEdit.EditValue = Math.PI * Math.Pow(shape.Size / 2f, 2);

                UpdateColors(shape.Color, false);
                LockControls(shape.Shape, Flow.Controls);
            }

            Updating = false;
        }

        private void HarveyEdit_EditValueChanged(object sender, EventArgs e)
        {
            // Index 5 reveals PercentEdit and focuses it so the user can type the custom percent
            // straight away.
            if (HarveyEdit.SelectedIndex == 5)
            {
                this.PercentEdit.Visible = true;
                this.PercentEdit.Focus();
            }
            else
            {
                this.PercentEdit.Visible = false;
            }

            // Showing or hiding PercentEdit changes the toolbar width, so size and position are
            // recalculated even during updates.
            UpdateSize();
            UpdatePosition();

            if (Updating)
                return;

            // Picking a quarter item writes through PercentEdit, whose handler applies it to the
            // shapes; index 5 leaves the percent for the user to type.
            if (HarveyEdit.SelectedIndex < 5)
            {
                // For example, index 3 writes 75.
                PercentEdit.EditValue = HarveyEdit.SelectedIndex * 25;
            }
        }

        private void HarveyEdit_KeyPress(object sender, KeyPressEventArgs e)
        {
            // -1 stands for a key that is not a shortcut, which leaves the selection alone.
            int index = -1;

            // Characters '0' to '4' pick the quarter items and 'p' the custom item; every key is
            // swallowed so the combo never takes typed text.
            if (e.KeyChar >= (char)48 && e.KeyChar <= (char)52)
            {
                // The character's digit is the item index, e.g. '2' selects 50%.
                index = int.Parse(e.KeyChar.ToString());
            }
            else if (e.KeyChar == 'p')
            {
                index = 5;
            }

            if (HarveyEdit.SelectedIndex != index && index > -1)
            {
                HarveyEdit.SelectedIndex = index;
            }

            e.Handled = true;
        }

        private void PercentEdit_EditValueChanged(object sender, EventArgs e)
        {
            if (Updating)
                return;

            // With no value, the shapes keep their current percent.
            if (PercentEdit.EditValue != null)
            {
                // PercentEdit caps at 100 and takes whole numbers only.
                var percent = Convert.ToInt32(PercentEdit.EditValue);

                foreach (SmartElement shape in this.SmartElements)
                {
                    (shape as HarveyBallSmartElement).Percent = percent;
                }
            }
        }

        private void SizeEdit_EditValueChanged(object sender, EventArgs e)
        {
            if (Updating)
                return;

            // Text that does not parse, including an empty entry, leaves the shapes unchanged.
            if (float.TryParse(SizeEdit.EditValue as string, out float size))
            {
                var radius = size / 2f;

                // Updating is set so the area handler does not convert the area back into a size,
                // which would round it and write SizeEdit again; e.g. size 12.5 gives radius 6.25
                // and an area of about 122.7.
                Updating = true;
                AreaEdit.EditValue = Math.PI * radius * radius;
                Updating = false;

                // Every selected ball gets the same diameter.
                foreach (SmartElement shape in this.SmartElements)
                {
                    (shape as HarveyBallSmartElement).Size = size;
                }
            }
        }

        /// <summary>
        /// Example: an area of 79 gives sqrt(79 / pi), about 5.015, doubled to 10.03 and rounded to
        /// 10.0, written as "10"; SizeEdit's handler then sets Size 10 and redraws the area as
        /// about 78.5.
        /// </summary>
        private void AreaEdit_EditValueChanged(object sender, EventArgs e)
        {
            if (Updating)
                return;

            // Inverts the area formula, d = 2 * sqrt(A / pi), rounded to one decimal; setting
            // SizeEdit then applies the size through its own handler.
            SizeEdit.EditValue = Math.Round(Math.Sqrt(Convert.ToDouble(AreaEdit.EditValue) / Math.PI) * 2.0, 1).ToString();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // The handler is attached while shown and removed on close so the monitor holds no
            // reference to a closed bar.
            MdiClassMonitor.KeyUp += MdiClassMonitor_KeyUp;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            MdiClassMonitor.KeyUp -= MdiClassMonitor_KeyUp;
            base.OnFormClosed(e);
        }

        /// <summary>
        /// Unlike the key-press handler, this one fires for key-ups that MdiClassMonitor reports,
        /// so the shortcuts work while the bar lacks focus, and it does not mark the key handled.
        /// </summary>
        private void MdiClassMonitor_KeyUp(object sender, KeyEventArgs e)
        {
            int index = -1;

            // Same shortcuts as the key-press handler but from the digit row key codes, e.g. D3
            // gives index 3.
            if (e.KeyCode >= Keys.D0 && e.KeyCode <= Keys.D4)
            {
                index = (int)e.KeyCode - (int)Keys.D0;
            }
            else if (e.KeyCode == Keys.P)
            {
                index = 5;
            }

            if (HarveyEdit.SelectedIndex != index && index > -1)
            {
                HarveyEdit.SelectedIndex = index;
            }
        }

        /// <summary>
        /// components holds HarveyImages, so disposing it also disposes the image collection.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HarveyBallSmartElementsBar));
            Flow = new FlowLayoutPanel();
            HarveyEdit = new DevExpress.XtraEditors.ImageComboBoxEdit();
            HarveyImages = new DevExpress.Utils.ImageCollection(components);
            PercentEdit = new DevExpress.XtraEditors.SpinEdit();
            SizeLabel = new DevExpress.XtraEditors.LabelControl();
            SizeEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            AreaLabel = new DevExpress.XtraEditors.LabelControl();
            AreaEdit = new DevExpress.XtraEditors.SpinEdit();
            Flow.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)HarveyEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)HarveyImages).BeginInit();
            ((System.ComponentModel.ISupportInitialize)PercentEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)SizeEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)AreaEdit.Properties).BeginInit();
            SuspendLayout();
            // 
            // Flow
            // 
            Flow.BackColor = Color.Transparent;
            Flow.Controls.Add(HarveyEdit);
            Flow.Controls.Add(PercentEdit);
            Flow.Controls.Add(SizeLabel);
            Flow.Controls.Add(SizeEdit);
            Flow.Controls.Add(AreaLabel);
            Flow.Controls.Add(AreaEdit);
            Flow.Dock = DockStyle.Fill;
            Flow.Location = new Point(0, 0);
            Flow.Name = "Flow";
            Flow.Padding = new Padding(4);
            Flow.Size = new Size(353, 30);
            Flow.TabIndex = 1;
            Flow.WrapContents = false;
            // 
            // HarveyEdit
            // 
            HarveyEdit.Location = new Point(5, 5);
            HarveyEdit.Margin = new Padding(1);
            HarveyEdit.Name = "HarveyEdit";
            HarveyEdit.Properties.AllowFocused = false;
            HarveyEdit.Properties.AutoComplete = false;
            HarveyEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            HarveyEdit.Properties.SmallImages = HarveyImages;
            HarveyEdit.Size = new Size(90, 20);
            HarveyEdit.TabIndex = 1;
            HarveyEdit.EditValueChanged += HarveyEdit_EditValueChanged;
            HarveyEdit.KeyPress += HarveyEdit_KeyPress;
            // 
            // HarveyImages
            // 
            HarveyImages.ImageStream = (DevExpress.Utils.ImageCollectionStreamer)resources.GetObject("HarveyImages.ImageStream");
            // 
            // PercentEdit
            // 
            PercentEdit.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            PercentEdit.Location = new Point(97, 5);
            PercentEdit.Margin = new Padding(1);
            PercentEdit.Name = "PercentEdit";
            PercentEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            PercentEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
            PercentEdit.Properties.EditValueChangedDelay = 1;
            PercentEdit.Properties.IsFloatValue = false;
            PercentEdit.Properties.Mask.EditMask = "P0";
            PercentEdit.Properties.Mask.UseMaskAsDisplayFormat = true;
            PercentEdit.Properties.MaxValue = new decimal(new int[] { 100, 0, 0, 0 });
            PercentEdit.Size = new Size(60, 20);
            PercentEdit.TabIndex = 8;
            PercentEdit.EditValueChanged += PercentEdit_EditValueChanged;
            // 
            // SizeLabel
            // 
            SizeLabel.Location = new Point(161, 8);
            SizeLabel.Margin = new Padding(3, 4, 0, 3);
            SizeLabel.Name = "SizeLabel";
            SizeLabel.Size = new Size(14, 13);
            SizeLabel.TabIndex = 15;
            SizeLabel.Text = "d=";
            SizeLabel.ToolTip = "Diameter";
            SizeLabel.UseMnemonic = false;
            // 
            // SizeEdit
            // 
            SizeEdit.Location = new Point(176, 5);
            SizeEdit.Margin = new Padding(1);
            SizeEdit.Name = "SizeEdit";
            SizeEdit.Properties.AllowFocused = false;
            SizeEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            SizeEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            SizeEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            SizeEdit.Size = new Size(49, 20);
            SizeEdit.TabIndex = 4;
            SizeEdit.EditValueChanged += SizeEdit_EditValueChanged;
            // 
            // AreaLabel
            // 
            AreaLabel.Location = new Point(229, 8);
            AreaLabel.Margin = new Padding(3, 4, 0, 3);
            AreaLabel.Name = "AreaLabel";
            AreaLabel.Size = new Size(15, 13);
            AreaLabel.TabIndex = 15;
            AreaLabel.Text = "A=";
            AreaLabel.ToolTip = "Area";
            AreaLabel.UseMnemonic = false;
            // 
            // AreaEdit
            // 
            AreaEdit.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            AreaEdit.Location = new Point(245, 5);
            AreaEdit.Margin = new Padding(1);
            AreaEdit.Name = "AreaEdit";
            AreaEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            AreaEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
            AreaEdit.Properties.EditValueChangedDelay = 1;
            AreaEdit.Properties.IsFloatValue = false;
            AreaEdit.Properties.Mask.EditMask = "n0";
            AreaEdit.Properties.Mask.UseMaskAsDisplayFormat = true;
            AreaEdit.Properties.MaxLength = 6;
            AreaEdit.Properties.MaxValue = new decimal(new int[] { 785241, 0, 0, 0 });
            AreaEdit.Size = new Size(62, 20);
            AreaEdit.TabIndex = 8;
            AreaEdit.EditValueChanged += AreaEdit_EditValueChanged;
            // 
            // HarveyBallSmartElementsBar
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            BackColor = Color.White;
            ClientSize = new Size(353, 30);
            Controls.Add(Flow);
            Name = "HarveyBallSmartElementsBar";
            KeyPress += HarveyEdit_KeyPress;
            Controls.SetChildIndex(Flow, 0);
            Flow.ResumeLayout(false);
            Flow.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)HarveyEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)HarveyImages).EndInit();
            ((System.ComponentModel.ISupportInitialize)PercentEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)SizeEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)AreaEdit.Properties).EndInit();
            ResumeLayout(false);
        }
    }
}
