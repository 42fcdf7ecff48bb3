/*
 * Provides a DevExpress combo box editor whose items are ColorItem objects, each drawn with a
 * color swatch beside its text. The repository item draws the dropdown entries and opens a color
 * dialog when a picker entry is chosen. The view info moves the text to the right to leave space
 * for a swatch, and the painter draws the current value's swatch into that space. One editor name
 * links the editor, repository item, view info and painter in the DevExpress registry. Both the
 * repository item and the editor call the registration from their static constructors, so it runs
 * before either type is first used.
 */
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using telteZo.Helpers;
using System.Drawing;

namespace telteZo.Modules.ColorTools
{
    /// <summary>
    /// The attribute names the static method below that registers the editor.
    /// </summary>
    [UserRepositoryItem("RegisterColorComboBoxEdit")]
    public class RepositoryItemColorComboBox : RepositoryItemComboBox
    {
        /// <summary>
        /// This name is returned by EditorTypeName on both classes and is also the key used in the
        /// registration entry, so the three must stay the same.
        /// </summary>
        public const string CustomEditName = "ColorComboBoxEdit";

        static RepositoryItemColorComboBox()
        {
            RegisterColorComboBoxEdit();
        }

        public RepositoryItemColorComboBox()
        {
            // With the text editor disabled the user cannot type, so a value can only come from
            // the list or from the color dialog.
            TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
        }

        /// <summary>
        /// Runs the base handlers first and then, for ColorItem entries only, draws the whole entry
        /// itself. Entries of any other type keep the default drawing.
        /// </summary>
        protected override void RaiseDropDownCustomDrawItem(ListBoxDrawItemEventArgs e)
        {
            base.RaiseDropDownCustomDrawItem(e);
            ColorItem colorItem = e.Item as ColorItem;
            if (colorItem != null)
            {
                e.Appearance.DrawBackground(e.Cache, e.Bounds);
                if (colorItem.Color != Color.Empty)
                {
                    // The swatch is a square of side Height-2, inset 1 px from the top-left
                    // corner. For bounds at x=0 with height 18 it is 16x16 at (1,1), and the text
                    // starts at x=0+18+2=20.
                    Rectangle rect = new Rectangle(e.Bounds.Left + 1, e.Bounds.Top + 1, e.Bounds.Height - 2, e.Bounds.Height - 2);
                    using (SolidBrush brush = new SolidBrush(colorItem.Color))
                    {
                        e.Cache.FillRectangle(brush, rect);
                    }
                    e.Cache.DrawRectangle(Pens.LightGray, rect);
                }
                e.Cache.DrawString(colorItem.ToString(), e.Appearance.Font, e.Appearance.GetForeBrush(e.Cache), e.Bounds.Left + e.Bounds.Height + 2, e.Bounds.Top + 1);
                // A group start gets a gray separator line along the top edge of the entry.
                if (colorItem.BeginGroup)
                {
                    e.Cache.DrawLine(Pens.Gray, new Point(e.Bounds.Left, e.Bounds.Top), new Point(e.Bounds.Right, e.Bounds.Top));
                }
                // Marking the event handled stops DevExpress from drawing its default text over
                // this drawing.
                e.Handled = true;
            }
        }

        /// <summary>
        /// When the newly chosen item is a picker entry, the color dialog takes its place. The
        /// dialog starts from the old color, or from gray if there is no old ColorItem. A non-empty
        /// result becomes a new ColorItem built from the HTML form of its RGB value. An empty
        /// result keeps the old value, so the picker entry is replaced in both cases.
        /// </summary>
        protected override void RaiseEditValueChanging(DevExpress.XtraEditors.Controls.ChangingEventArgs e)
        {
            base.RaiseEditValueChanging(e);
            ColorItem oldValue = e.OldValue as ColorItem;
            ColorItem newValue = e.NewValue as ColorItem;
            if (newValue != null && newValue.ColorPicker)
            {
                Color targetColor = ColorHelpers.ShowColorDialog(oldValue != null ? oldValue.Color : Color.Gray);
                e.NewValue = (targetColor != Color.Empty)
                    ? new ColorItem(
                        ColorHelpers.ToHtml(ColorHelpers.ToRgb(targetColor)),
                        null,
                        null)
                    : oldValue;
            }
        }

        public override string EditorTypeName
        {
            get
            {
                return CustomEditName;
            }
        }

        /// <summary>
        /// Adds one registry entry that links the editor name to the editor, repository item, view
        /// info and painter types, with no toolbox image.
        /// </summary>
        public static void RegisterColorComboBoxEdit()
        {
            // Register a custom editor
            Image img = null;
            EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo(
                    CustomEditName,
                    typeof(ColorComboBoxEdit),
                    typeof(RepositoryItemColorComboBox),
                    typeof(ColorComboBoxViewInfo),
                    new ColorComboBoxEditPainter(),
                    true, img));
        }

        /// <summary>
        /// The update bracket batches the property copy from the other item, and finally makes sure
        /// EndUpdate still runs if base.Assign throws.
        /// </summary>
        public override void Assign(RepositoryItem item)
        {
            BeginUpdate();
            try
            {
                base.Assign(item);
            }

            finally
            {
                EndUpdate();
            }
        }
    }

    [System.ComponentModel.ToolboxItem(true)]
    public class ColorComboBoxEdit : ComboBoxEdit
    {
        /// <summary>
        /// Registers the editor before the first instance is created, even when the repository item
        /// type has not been touched yet.
        /// </summary>
        static ColorComboBoxEdit()
        {
            RepositoryItemColorComboBox.RegisterColorComboBoxEdit();
        }

        public ColorComboBoxEdit() { }

        /// <summary>
        /// Hides the base Properties to return the typed repository item. The `as` cast gives null
        /// if the base holds another repository type. Content serialization makes the designer save
        /// the item's settings.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public new RepositoryItemColorComboBox Properties
        {
            get
            {
                return base.Properties as RepositoryItemColorComboBox;
            }
        }

        public override string EditorTypeName
        {
            get
            {
                return RepositoryItemColorComboBox.CustomEditName;
            }
        }
    }

    public class ColorComboBoxViewInfo : ComboBoxViewInfo
    {
        public ColorComboBoxViewInfo(RepositoryItem item) : base(item) { }

        /// <summary>
        /// Shifts the text box right by Height-3 and narrows it by Height+3 to make room for the
        /// painter's swatch. For content 100x20 at x=0, the text box becomes x=17 with width 77
        /// before the base calculation runs.
        /// </summary>
        protected override Rectangle CalcMaskBoxRect(Rectangle content, ref Rectangle contextImageBounds)
        {
            content.Location = new Point(content.Location.X + content.Height - 3, content.Location.Y);
            content.Width -= content.Height + 3;
            return base.CalcMaskBoxRect(content, ref contextImageBounds);
        }
    }

    public class ColorComboBoxEditPainter : ButtonEditPainter
    {
        public ColorComboBoxEditPainter() : base() { }

        /// <summary>
        /// After the base drawing, paints a swatch for a ColorItem value, inset 3 px with side
        /// Height-6. For bounds with height 22 the swatch is 16x16 at (Left+3, Top+3). Unlike the
        /// dropdown, this code has no Color.Empty check.
        /// </summary>
        public override void Draw(ControlGraphicsInfoArgs info)
        {
            base.Draw(info);
            ColorItem colorItem = ((BaseEditViewInfo)info.ViewInfo).EditValue as ColorItem;
            if (colorItem != null)
            {
                Rectangle rect = new Rectangle(info.Bounds.Left + 3, info.Bounds.Top + 3, info.Bounds.Height - 6, info.Bounds.Height - 6);
                using (SolidBrush brush = new SolidBrush(colorItem.Color))
                {
                    info.Cache.FillRectangle(brush, rect);
                }
                info.Cache.DrawRectangle(Pens.LightGray, rect);
            }
        }
    }
}
