using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace telteZo.Modules.SmartElements.Forms
{
    public partial class EvaluationSmartElementsBar : SmartElementsBar
    {
        private System.ComponentModel.IContainer components;

        private enum EvaluationBarDirection
        {
            L0,
            L1,
            R0,
            R1,
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code

        private System.Windows.Forms.FlowLayoutPanel Flow;
        private DevExpress.Utils.ImageCollection ShapeImages;
        private DevExpress.XtraEditors.SpinEdit CountEdit;
        private DevExpress.XtraEditors.ImageComboBoxEdit ShapeEdit;
        private DevExpress.XtraEditors.ComboBoxEdit SizeEdit;
        private DevExpress.XtraEditors.CheckEdit BackgroundEdit;
        private System.Windows.Forms.PictureBox HeightPicture;
        private System.Windows.Forms.PictureBox CountPicture;
        private System.Windows.Forms.PictureBox ValuePicture;
        private DevExpress.XtraEditors.SpinEdit ValueEdit;
        private System.Windows.Forms.PictureBox ColumnsPicture;
        private DevExpress.XtraEditors.ComboBoxEdit ColumnsEdit;
        private DevExpress.XtraEditors.ComboBoxEdit DirectionEdit;

        private void PptApp_AfterShapeSizeChange(Microsoft.Office.Interop.PowerPoint.Shape shp)
        {
            foreach (var element in SmartElements.OfType<Elements.EvaluationSmartElement>())
            {
                if (shp.Type == Microsoft.Office.Core.MsoShapeType.msoGroup)
                {
                    if (shp.Height != element.Height)
                    {
                        shp.Height = element.Height;
                    }
                    if (shp.Width != element.Width)
                    {
                        shp.Width = element.Width;
                    }
                    if (shp.HorizontalFlip == Microsoft.Office.Core.MsoTriState.msoTrue)
                    {
                        shp.Flip(Microsoft.Office.Core.MsoFlipCmd.msoFlipHorizontal);
                    }
                    if (shp.VerticalFlip == Microsoft.Office.Core.MsoTriState.msoTrue)
                    {
                        shp.Flip(Microsoft.Office.Core.MsoFlipCmd.msoFlipVertical);
                    }
                    if (shp.Rotation != 0)
                    {
                        shp.Rotation = 0;
                    }
                    element.Update();
                }
            }
        }

        #endregion

        public override void Populate()
        {
            if (Xml != null)
            {
                var zoom = Helpers.UiHelpers.Zoom(16, Handle);
                var showColorEdit = true;
                if (Xml.SelectSingleNode("elements/element[@name='on']")is System.Xml.XmlElement elementOn)
                {
                    if (elementOn.SelectSingleNode("fill")is System.Xml.XmlElement fill)
                    {
                        if (Helpers.FileHelpers.ParseBool(fill.GetAttribute("visible"), false))
                        {
                            if (fill.HasAttribute("foreColor"))
                            {
                                showColorEdit = string.IsNullOrEmpty(fill.GetAttribute("foreColor"));
                            }
                        }
                    }
                }

                ShowColorEdit = showColorEdit;
                if (ShowColorEdit)
                {
                    AddColorEdit();
                    ColorEdit.ToolTip = resources.GetString("ColorEdit_ToolTip");
                }

                Elements.EvaluationSmartElement element = null;
                if (SmartElements.Count == 1)
                {
                    element = SmartElements[0] is Elements.EvaluationSmartElement ? SmartElements[0] as Elements.EvaluationSmartElement : null;
                }
                else if (SmartElements.Count > 0)
                {
                    element = SmartElements.Last() is Elements.EvaluationSmartElement ? SmartElements.Last() as Elements.EvaluationSmartElement : null;
                }

                if (element.IsOldVersion())
                {
                    CountEdit.Properties.MaxValue = 10;
                    ValueEdit.Properties.MaxValue = 10;
                }

                var iconSize = true;
                foreach (System.Xml.XmlElement freeform in Xml.SelectNodes("shapes/value|shapes/freeform"))
                {
                    var freeformId = freeform.GetAttribute("id");
                    if (!string.IsNullOrWhiteSpace(freeformId))
                    {
                        if (element.GetFreeform(freeformId) == null)
                        {
                            iconSize = false;
                        }
                    }
                }
                if (iconSize)
                {
                    ShapeImages.ImageSize = new System.Drawing.Size(zoom, zoom);
                }

                var index = 0;
                foreach (System.Xml.XmlElement freeform in Xml.SelectNodes("shapes/value|shapes/freeform"))
                {
                    var freeformId = freeform.GetAttribute("id");
                    {
                        if (!string.IsNullOrWhiteSpace(freeformId))
                        {
                            var item = new ImageComboBoxItem(index);
                            var xmlFreeform = element.GetFreeform(freeformId);
                            if (xmlFreeform == null)
                            {
                                ShapeImages.AddImage((System.Drawing.Image)resources.GetObject(string.Format("Evaluation{0}_Image", freeformId)));
                                if (Enum.TryParse(string.Format("msoShape{0}", freeformId), out Microsoft.Office.Core.MsoAutoShapeType autoShapeType))
                                {
                                    item.Value = string.Format("msoShape{0}", freeformId);
                                }
                                else
                                {
                                    item.Value = "msoShape5pointStar";
                                }
                                item.ImageIndex = index;
                                ShapeEdit.Properties.Items.Add(item);
                                index++;
                            }
                            else
                            {
                                ShapeImages.AddImage(Helpers.ImageHelpers.CreateImage(xmlFreeform.GetAttribute("serialized"), zoom, Helpers.UiHelpers.Zoom(2, Handle), System.Drawing.Color.DimGray));
                                item.Value = freeformId;
                                item.ImageIndex = index;
                                ShapeEdit.Properties.Items.Add(item);
                                index++;
                            }
                        }
                    }
                }

                AddColorEditOff();
                Flow.Controls.Add(ColumnsPicture);
                Flow.Controls.Add(ColumnsEdit);

                PopulateColumnsEdit(element);
            }

            PopulateSizes(SizeEdit);
            PopulateDirection();

            BackgroundEdit.Text = resources.GetString("Evaluation_Background");
            BackgroundEdit.Width = BackgroundEdit.CalcBestSize().Width;

            DirectionEdit.SelectedIndexChanged += DirectionEdit_SelectedIndexChanged;
        }

        public override void UpdateValues()
        {
            Updating = true;
            if (SmartElements.LastOrDefault() is Elements.EvaluationSmartElement element)
            {
                if (element.Shape != null)
                {
                    if (element.Shape.Rotation != 0)
                    {
                        element.Shape.Rotation = 0;
                        element.Update();
                    }
                    CountEdit.Value = element.Count;
                    ValueEdit.Properties.MaxValue = element.Count;
                    ValueEdit.Value = element.Value;
                    if (element.AutoShapeType != Microsoft.Office.Core.MsoAutoShapeType.msoShapeMixed)
                    {
                        ShapeEdit.EditValue = element.ShapeType;
                    }
                    else
                    {
                        ShapeEdit.EditValue = null;
                    }
                    BackgroundEdit.Checked = element.BackgroundVisible;
                    SizeEdit.EditValue = element.Size.ToString("0.#");
                    UpdateColors(element.Color, false);
                    UpdateColorsOff(element.ColorOff);
                    LockControls(element.Shape, Flow.Controls);
                }
            }
            Updating = false;
        }

        private void CountEdit_EditValueChanged(object sender, EventArgs e)
        {
            if (Updating == true)
            {
                return;
            }

            ValueEdit.Properties.MaxValue = Convert.ToInt32(CountEdit.EditValue);
            var count = (int)CountEdit.Value;
            foreach (Elements.EvaluationSmartElement element in SmartElements)
            {
                element.Count = count;
                PopulateColumnsEdit(element);
            }
        }

        private void ValueEdit_EditValueChanged(object sender, EventArgs e)
        {
            if (Updating == true)
            {
                return;
            }

            foreach (Elements.EvaluationSmartElement element in SmartElements)
            {
                element.Value = (int)ValueEdit.Value;
            }
        }

        private void PopulateColumnsEdit(Elements.EvaluationSmartElement element)
        {
            ColumnsEdit.EditValueChanged -= ColumnsEdit_EditValueChanged;
            ColumnsEdit.Properties.Items.Clear();
            ColumnsEdit.Properties.Items.Add(resources.GetString("ColumnsEdit_Auto"));
            var maxColumns = element.Count;
            for (var i = 1; i <= maxColumns; i++)
            {
                ColumnsEdit.Properties.Items.Add(i.ToString());
            }
            ColumnsEdit.EditValue = resources.GetString("ColumnsEdit_Auto");
            ColumnsEdit.Width = ColumnsEdit.CalcBestSize().Width;
            if (element.IsColumnsAuto == true)
            {
                ColumnsEdit.EditValue = resources.GetString("ColumnsEdit_Auto");
            }
            else
            {
                ColumnsEdit.EditValue = element.Columns.ToString();
            }
            ColumnsEdit.EditValueChanged += ColumnsEdit_EditValueChanged;
        }

        private void ColumnsEdit_DrawItem(object sender, ListBoxDrawItemEventArgs e)
        {
            switch (e.Index)
            {
                case 0:
                    {
                        e.Graphics.DrawLine(System.Drawing.Pens.Gray, new System.Drawing.Point(e.Bounds.Left + 1, e.Bounds.Bottom - 1), new System.Drawing.Point(e.Bounds.Right - 2, e.Bounds.Bottom - 1));
                    }
                    break;
            }
        }

        private void ColumnsEdit_EditValueChanged(object sender, EventArgs e)
        {
            if (Updating == true)
            {
                return;
            }

            var value = ColumnsEdit.EditValue.ToString();
            foreach (Elements.EvaluationSmartElement element in SmartElements)
            {
                if (value == resources.GetString("ColumnsEdit_Auto"))
                {
                    element.Columns = 0;
                }
                else
                {
                    element.Columns = (int)Convert.ToUInt32(value);
                }
            }
        }

        private void ShapeEdit_EditValueChanged(object sender, EventArgs e)
        {
            if (Updating == true)
            {
                return;
            }

            foreach (Elements.EvaluationSmartElement element in SmartElements)
            {
                var shapeType = ShapeEdit.EditValue.ToString();
                if (shapeType.Contains("msoShape"))
                {
                    if (Enum.TryParse(shapeType, out Microsoft.Office.Core.MsoAutoShapeType autoShapeType))
                    {
                        element.AutoShapeType = autoShapeType;
                        element.ShapeRatio = 1;
                        if (Xml != null)
                        {
                            Xml.SetAttribute("shape", autoShapeType.ToString().Substring(8));
                        }
                    }
                }
                else
                {
                    element.CreateEvaluationSmartElement(shapeType);
                    if (Xml != null)
                    {
                        Xml.SetAttribute("shape", shapeType);
                    }
                }
                element.Update();
                element.Format();
                element.ShapeType = shapeType;
                element.SaveXml();
            }
        }

        private void SizeEdit_EditValueChanged(object sender, EventArgs e)
        {
            if (Updating == true)
            {
                return;
            }

            if (float.TryParse(SizeEdit.EditValue as string, out float value))
            {
                foreach (Elements.SmartElement element in SmartElements)
                {
                    ((Elements.EvaluationSmartElement)element).Size = value;
                }
            }
        }

        private void BackgroundEdit_CheckedChanged(object sender, EventArgs e)
        {
            if (Updating == true)
            {
                return;
            }

            foreach (Elements.EvaluationSmartElement element in SmartElements)
            {
                element.BackgroundVisible = BackgroundEdit.Checked;
            }
        }

        private void PopulateDirection()
        {
            if (SmartElements.LastOrDefault() is Elements.EvaluationSmartElement element)
            {
                if (element.RightToLeft)
                {
                    DirectionEdit.SelectedIndex = element.BottomUp ? (int)EvaluationBarDirection.R1 : (int)EvaluationBarDirection.R0;
                }
                else
                {
                    DirectionEdit.SelectedIndex = element.BottomUp ? (int)EvaluationBarDirection.L1 : (int)EvaluationBarDirection.L0;
                }
            }
        }

        private void DirectionEdit_SelectedIndexChanged(object sender, EventArgs e)
        {
            var direction = (EvaluationBarDirection)DirectionEdit.SelectedIndex;
            var bottomUp = direction == EvaluationBarDirection.L1 || direction == EvaluationBarDirection.R1;
            var rightToLeft = direction == EvaluationBarDirection.R0 || direction == EvaluationBarDirection.R1;
            foreach (Elements.EvaluationSmartElement element in SmartElements)
            {
                element.BottomUp = bottomUp;
                element.RightToLeft = rightToLeft;
                element.SaveXml();
                element.UpdateDirection();
            }
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var resources = new ComponentResourceManager(typeof(EvaluationSmartElementsBar));
            ShapeImages = new DevExpress.Utils.ImageCollection(components);
            Flow = new FlowLayoutPanel();
            CountPicture = new PictureBox();
            CountEdit = new SpinEdit();
            ValuePicture = new PictureBox();
            ValueEdit = new SpinEdit();
            ShapeEdit = new ImageComboBoxEdit();
            BackgroundEdit = new CheckEdit();
            DirectionEdit = new ComboBoxEdit();
            HeightPicture = new PictureBox();
            SizeEdit = new ComboBoxEdit();
            ColumnsPicture = new PictureBox();
            ColumnsEdit = new ComboBoxEdit();
            ((System.ComponentModel.ISupportInitialize)ShapeImages).BeginInit();
            this.Flow.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)CountPicture).BeginInit();
            ((System.ComponentModel.ISupportInitialize)CountEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ValuePicture).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ValueEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ShapeEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)BackgroundEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)DirectionEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)HeightPicture).BeginInit();
            ((System.ComponentModel.ISupportInitialize)SizeEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ColumnsPicture).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ColumnsEdit.Properties).BeginInit();
            SuspendLayout();
            // 
            // ShapeImages
            // 
            this.ShapeImages.ImageStream = (DevExpress.Utils.ImageCollectionStreamer)resources.GetObject("ShapeImages.ImageStream");
            // 
            // Flow
            // 
            this.Flow.BackColor = System.Drawing.Color.Transparent;
            this.Flow.Controls.Add(this.CountPicture);
            this.Flow.Controls.Add(this.CountEdit);
            this.Flow.Controls.Add(this.ValuePicture);
            this.Flow.Controls.Add(this.ValueEdit);
            this.Flow.Controls.Add(this.ShapeEdit);
            this.Flow.Controls.Add(this.BackgroundEdit);
            this.Flow.Controls.Add(this.DirectionEdit);
            this.Flow.Controls.Add(this.HeightPicture);
            this.Flow.Controls.Add(this.SizeEdit);
            this.Flow.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Flow.Location = new System.Drawing.Point(0, 0);
            this.Flow.Name = "Flow";
            this.Flow.Padding = new System.Windows.Forms.Padding(4);
            this.Flow.Size = new System.Drawing.Size(550, 30);
            this.Flow.TabIndex = 1;
            this.Flow.WrapContents = false;
            // 
            // CountPicture
            // 
            this.CountPicture.Image = global::telteZo.Resources.Modules.SmartElements.SmartElements.Count_Image;
            this.CountPicture.Location = new System.Drawing.Point(7, 7);
            this.CountPicture.Margin = new System.Windows.Forms.Padding(3, 3, 1, 1);
            this.CountPicture.Name = "CountPicture";
            this.CountPicture.Size = new System.Drawing.Size(16, 16);
            this.CountPicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.CountPicture.TabIndex = 17;
            this.CountPicture.TabStop = false;
            // 
            // CountEdit
            // 
            this.CountEdit.EditValue = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.CountEdit.Location = new System.Drawing.Point(25, 5);
            this.CountEdit.Margin = new System.Windows.Forms.Padding(1);
            this.CountEdit.Name = "CountEdit";
            this.CountEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.CountEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.CountEdit.Properties.EditValueChangedDelay = 1000;
            this.CountEdit.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            this.CountEdit.Properties.IsFloatValue = false;
            this.CountEdit.Properties.Mask.EditMask = "n0";
            this.CountEdit.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.CountEdit.Properties.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.CountEdit.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.CountEdit.Size = new System.Drawing.Size(45, 20);
            this.CountEdit.TabIndex = 8;
            this.CountEdit.ToolTip = "Count";
            this.CountEdit.EditValueChanged += new System.EventHandler(this.CountEdit_EditValueChanged);
            // 
            // ValuePicture
            // 
            this.ValuePicture.Image = global::telteZo.Resources.Modules.SmartElements.SmartElements.Value_Image;
            this.ValuePicture.Location = new System.Drawing.Point(74, 7);
            this.ValuePicture.Margin = new System.Windows.Forms.Padding(3, 3, 1, 1);
            this.ValuePicture.Name = "ValuePicture";
            this.ValuePicture.Size = new System.Drawing.Size(16, 16);
            this.ValuePicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.ValuePicture.TabIndex = 16;
            this.ValuePicture.TabStop = false;
            // 
            // ValueEdit
            // 
            this.ValueEdit.EditValue = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.ValueEdit.Location = new System.Drawing.Point(92, 5);
            this.ValueEdit.Margin = new System.Windows.Forms.Padding(1);
            this.ValueEdit.Name = "ValueEdit";
            this.ValueEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.ValueEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.ValueEdit.Properties.EditValueChangedDelay = 1;
            this.ValueEdit.Properties.IsFloatValue = false;
            this.ValueEdit.Properties.Mask.EditMask = "n0";
            this.ValueEdit.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.ValueEdit.Properties.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.ValueEdit.Size = new System.Drawing.Size(45, 20);
            this.ValueEdit.TabIndex = 13;
            this.ValueEdit.ToolTip = "Value";
            this.ValueEdit.EditValueChanged += new System.EventHandler(this.ValueEdit_EditValueChanged);
            // 
            // ShapeEdit
            // 
            this.ShapeEdit.Location = new System.Drawing.Point(139, 5);
            this.ShapeEdit.Margin = new System.Windows.Forms.Padding(1);
            this.ShapeEdit.Name = "ShapeEdit";
            this.ShapeEdit.Properties.AllowFocused = false;
            this.ShapeEdit.Properties.AutoComplete = false;
            this.ShapeEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.ShapeEdit.Properties.DropDownRows = 8;
            this.ShapeEdit.Properties.SmallImages = this.ShapeImages;
            this.ShapeEdit.Size = new System.Drawing.Size(45, 20);
            this.ShapeEdit.TabIndex = 9;
            this.ShapeEdit.EditValueChanged += new System.EventHandler(this.ShapeEdit_EditValueChanged);
            // 
            // BackgroundEdit
            // 
            this.BackgroundEdit.Location = new System.Drawing.Point(186, 5);
            this.BackgroundEdit.Margin = new System.Windows.Forms.Padding(1);
            this.BackgroundEdit.Name = "BackgroundEdit";
            this.BackgroundEdit.Properties.AllowFocused = false;
            this.BackgroundEdit.Properties.Caption = "Border";
            this.BackgroundEdit.Size = new System.Drawing.Size(75, 19);
            this.BackgroundEdit.TabIndex = 11;
            this.BackgroundEdit.CheckedChanged += new System.EventHandler(this.BackgroundEdit_CheckedChanged);
            // 
            // DirectionEdit
            // 
            this.DirectionEdit.EditValue = "\u00c6";
            this.DirectionEdit.Location = new System.Drawing.Point(374, 5);
            this.DirectionEdit.Margin = new System.Windows.Forms.Padding(1);
            this.DirectionEdit.Name = "DirectionEdit";
            this.DirectionEdit.Properties.AllowFocused = false;
            this.DirectionEdit.Properties.Appearance.Font = new System.Drawing.Font("Wingdings 3", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.DirectionEdit.Properties.Appearance.Options.UseFont = true;
            this.DirectionEdit.Properties.AppearanceDropDown.Font = new System.Drawing.Font("Wingdings 3", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.DirectionEdit.Properties.AppearanceDropDown.Options.UseFont = true;
            this.DirectionEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.DirectionEdit.Properties.Items.AddRange(new object[] {
            "m",
            "k",
            "l",
            "j"});
            this.DirectionEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.DirectionEdit.Size = new System.Drawing.Size(37, 20);
            this.DirectionEdit.TabIndex = 14;
            // 
            // HeightPicture
            // 
            this.HeightPicture.Image = global::telteZo.Resources.Modules.SmartElements.SmartElements.Height_Image;
            this.HeightPicture.Location = new System.Drawing.Point(265, 7);
            this.HeightPicture.Margin = new System.Windows.Forms.Padding(3, 3, 1, 1);
            this.HeightPicture.Name = "HeightPicture";
            this.HeightPicture.Size = new System.Drawing.Size(5, 16);
            this.HeightPicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.HeightPicture.TabIndex = 12;
            this.HeightPicture.TabStop = false;
            // 
            // SizeEdit
            // 
            this.SizeEdit.Location = new System.Drawing.Point(272, 5);
            this.SizeEdit.Margin = new System.Windows.Forms.Padding(1);
            this.SizeEdit.Name = "SizeEdit";
            this.SizeEdit.Properties.AllowFocused = false;
            this.SizeEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.SizeEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.SizeEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.SizeEdit.Size = new System.Drawing.Size(49, 20);
            this.SizeEdit.TabIndex = 10;
            this.SizeEdit.EditValueChanged += new System.EventHandler(this.SizeEdit_EditValueChanged);
            // 
            // ColumnsPicture
            // 
            this.ColumnsPicture.Image = global::telteZo.Resources.Modules.SmartElements.SmartElements.Columns_Image;
            this.ColumnsPicture.Location = new System.Drawing.Point(325, 7);
            this.ColumnsPicture.Margin = new System.Windows.Forms.Padding(3, 3, 1, 1);
            this.ColumnsPicture.Name = "ColumnsPicture";
            this.ColumnsPicture.Size = new System.Drawing.Size(16, 16);
            this.ColumnsPicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.ColumnsPicture.TabIndex = 15;
            this.ColumnsPicture.TabStop = false;
            // 
            // ColumnsEdit
            // 
            this.ColumnsEdit.Location = new System.Drawing.Point(323, 5);
            this.ColumnsEdit.Margin = new System.Windows.Forms.Padding(1);
            this.ColumnsEdit.Name = "ColumnsEdit";
            this.ColumnsEdit.Properties.AllowFocused = false;
            this.ColumnsEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.ColumnsEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.ColumnsEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.ColumnsEdit.Size = new System.Drawing.Size(49, 20);
            this.ColumnsEdit.TabIndex = 18;
            this.ColumnsEdit.DrawItem += new DevExpress.XtraEditors.ListBoxDrawItemEventHandler(this.ColumnsEdit_DrawItem);
            // 
            // EvaluationSmartElementsBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(550, 30);
            this.Controls.Add(this.Flow);
            this.Name = "EvaluationSmartElementsBar";
            this.Controls.SetChildIndex(this.Flow, 0);
            ((System.ComponentModel.ISupportInitialize)ShapeImages).EndInit();
            this.Flow.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)CountPicture).EndInit();
            ((System.ComponentModel.ISupportInitialize)CountEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)ValuePicture).EndInit();
            ((System.ComponentModel.ISupportInitialize)ValueEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)ShapeEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)BackgroundEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)DirectionEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)HeightPicture).EndInit();
            ((System.ComponentModel.ISupportInitialize)SizeEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)ColumnsPicture).EndInit();
            ((System.ComponentModel.ISupportInitialize)ColumnsEdit.Properties).EndInit();
            ResumeLayout(false);
        }
    }
}
