/*
 * A toolbar that edits the number, shape, diameter and area of number ball elements. Populate
 * fills the shape list once from the Xml and the resources, and UpdateValues copies the last
 * element of SmartElements into the editors. The change handlers write each edit back to every
 * element in SmartElements. The shared Updating flag is set while editors are filled from code, so
 * the handlers skip those changes. Diameter and area stay linked through GetArea and IsCircle,
 * which use the circle formula for ovals and the square formula otherwise.
 */
namespace telteZo.Modules.SmartElements.Forms
{
    using DevExpress.Utils;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraEditors.Mask;
    using Microsoft.Office.Core;
    using Modules.SmartElements.Elements;
    using System;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    public partial class NumberBallSmartElementsBar : SmartElementsBar
    {
        public NumberBallSmartElementsBar()
        {
            this.InitializeComponent();
            this.ShowColorEdit = true;
            // Accepts up to three digits, or one to three digits followed by the decimal separator
            // and at most one decimal digit, matching the one decimal that UpdateValues shows.
            this.SizeEdit.Properties.Mask.EditMask = "(\\d{0,3})|(\\d{1,3}\\R.\\d?)";
            this.SizeEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.SizeEdit.Properties.Mask.ShowPlaceHolders = false;
            this.SizeLabel.ToolTip = resources.GetString("SizeLabel_ToolTip");
            this.AreaLabel.ToolTip = resources.GetString("AreaLabel_ToolTip");
        }

        public override void Populate()
        {
            this.Updating = true;
            if (this.Xml != null)
            {
                int imageIndex = 0;
                foreach (var item in this.Xml.SelectNodes("shapes/value"))
                {
                    string id = ((System.Xml.XmlElement) item).GetAttribute("id");
                    // Only ids that name an MsoAutoShapeType member are listed. The image index
                    // comes from imageIndex, so it only counts accepted ids, which keeps each item
                    // aligned with the image it added.
                    if (System.Enum.TryParse(string.Format("msoShape{0}", id), out MsoAutoShapeType shapeType))
                    {
                        this.ShapeImages.AddImage((Image)resources.GetObject(string.Format("NumberBall{0}_Image", id)));
                        ImageComboBoxItem shapeItem = new ImageComboBoxItem(imageIndex)
                        {
                            Value = shapeType
                        };
                        this.ShapeEdit.Properties.Items.Add(shapeItem);
                        imageIndex++;
                    }
                }
            }
            // With no accepted shape ids the dropdown would stay empty, so it is hidden.
            if (this.ShapeEdit.Properties.Items.Count == 0)
            {
                this.ShapeEdit.Visible = false;
            }
            this.PopulateSizes(this.SizeEdit);
            this.Updating = false;
        }

        public override void UpdateValues()
        {
            this.Updating = true;
            // Only the last element sets the editors, even when several are selected.
            if (SmartElements.LastOrDefault() is NumberBallSmartElement element && element.Shape != null)
            {
                this.NumberEdit.EditValue = element.Number;
                if ( element.AutoShapeType != MsoAutoShapeType.msoShapeMixed)
                {
                    this.ShapeEdit.EditValue = element.AutoShapeType;
                }
                else
                {
                    // A mixed shape type has no matching item, so the editor is cleared.
                    this.ShapeEdit.EditValue = null;
                }
                // For example, a size of 7.5 shows as "7.5" and 12.0 shows as "12".
                this.SizeEdit.EditValue = element.Size.ToString("0.#");
                this.AreaEdit.EditValue = this.GetArea(element.Size);
                this.UpdateColors(element.Color, false);
                this.LockControls(element.Shape, this.Flow.Controls);
            }
            this.Updating = false;
        }

        private void NumberEdit_EditValueChanged(object sender, EventArgs e)
        {
            if (!Updating)
            {
                if (!(NumberEdit.EditValue is null))
                {
                    int number = Convert.ToInt32(NumberEdit.EditValue);
                    foreach (NumberBallSmartElement item in SmartElements)
                    {
                        item.Number = number;
                    }
                }
            }
        }

        private void SizeEdit_EditValueChanged(object sender, EventArgs e)
        {
            if (!Updating)
            {
                if (float.TryParse(SizeEdit.EditValue as string, out float size))
                {
                    // Updating is set here so that AreaEdit_EditValueChanged does not turn the
                    // integer area back into a rounded diameter and overwrite what the user typed.
                    Updating = true;
                    AreaEdit.EditValue = GetArea(size);
                    Updating = false;
                    foreach (NumberBallSmartElement item in SmartElements)
                    {
                        item.Size = size;
                    }
                }
            }
        }

        /// <summary>
        /// Updating is not set here, so writing SizeEdit fires SizeEdit_EditValueChanged. That
        /// handler applies the new diameter to the elements and recalculates the area. For an oval,
        /// an area of 100 gives sqrt(100 / π) * 2 ≈ 11.28, shown as "11.3". For any other shape it
        /// gives sqrt(100) = 10.
        /// </summary>
        private void AreaEdit_EditValueChanged(object sender, EventArgs e)
        {
            if (!Updating)
            {
                if (IsCircle())
                {
                    SizeEdit.EditValue = Math.Round(Math.Sqrt(Convert.ToDouble(AreaEdit.EditValue) / Math.PI) * 2d, 1).ToString();
                }
                else
                {
                    SizeEdit.EditValue = Math.Round(Math.Sqrt(Convert.ToDouble(AreaEdit.EditValue)), 1).ToString();
                }
            }
        }

        private void ShapeEdit_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!Updating)
            {
                // The area formula depends on the shape, so the area is recalculated from the
                // current diameter.
                if (float.TryParse(SizeEdit.EditValue as string, out float size))
                {
                    AreaEdit.EditValue = GetArea(size);
                }

                foreach (NumberBallSmartElement item in SmartElements)
                {
                    item.AutoShapeType = (MsoAutoShapeType)ShapeEdit.EditValue;
                }
            }
        }

        /// <summary>
        /// The circle area uses radius size / 2, otherwise the size is treated as a side length. A
        /// size of 10 gives about 78.54 for an oval and 100 otherwise.
        /// </summary>
        private double GetArea(float size)
        {
            if (IsCircle())
            {
                return Math.PI * Math.Pow(size / 2f, 2);
            }
            return Math.Pow(size, 2);
        }

        private bool IsCircle()
        {
            // An empty shape editor, for example after a mixed shape, is treated as not a circle,
            // so areas use the square formula.
            if (ShapeEdit.EditValue is null)
            {
                return false;
            }
            else
            {
                return (MsoAutoShapeType)ShapeEdit.EditValue == MsoAutoShapeType.msoShapeOval;
            }
        }
    }
}
