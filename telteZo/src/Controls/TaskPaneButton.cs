/*
 * Draws a small owner-painted task-pane button for a module command and adds per-button shortcut
 * management to it. Mouse overrides track whether the cursor is held down and whether it is inside
 * the button. PaintBorderColor and PaintBackColor combine that state with the Pressed flag into
 * the colors OnPaint uses. On hover the module supplies a tooltip title and text, and mouse-down
 * or leave disposes the tooltip. A right click opens a menu that calls Globals.ShortcutManager,
 * keyed by module name, Id and the string Tag.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using telteZo.Core;
using telteZo.Helpers;
using telteZo.Modules;
using telteZo.Shortcuts;
using TaskPaneButton_Text = telteZo.Resources.Controls.TaskPaneButton;

namespace telteZo.Controls
{
    public class TaskPaneButton : Button
    {
        #region Fields

        /// <summary>
        /// Sticky state set through Pressed; while true, both paint properties return the click
        /// colors whatever the mouse is doing.
        /// </summary>
        private bool pressed;

        private readonly Color taskPaneBackColor = Color.FromArgb(233, 237, 241);

        #endregion

        #region Private Properties

        /// <summary>
        /// Priority order: pressed, or mouse held down inside, gives BorderColorClick; mouse
        /// neither down nor inside gives BorderColor; any other mix (hovering with the button up,
        /// or held down after dragging outside) gives BorderColorHover.
        /// </summary>
        private Color PaintBorderColor
        {
            get
            {
                if (pressed && (!IsMouseDown || !IsMouseWithinButton))
                    return BorderColorClick;

                if (IsMouseDown && IsMouseWithinButton)
                    return BorderColorClick;

                if (!IsMouseDown && !IsMouseWithinButton)
                    return BorderColor;

                return BorderColorHover;
            }
        }

        /// <summary>
        /// Same decision as PaintBorderColor, except that the idle state returns the parent's back
        /// color so an idle button blends into the pane.
        /// </summary>
        private Color PaintBackColor
        {
            get
            {
                if (pressed && (!IsMouseDown || !IsMouseWithinButton))
                    return BackColorClick;

                if (IsMouseDown && IsMouseWithinButton)
                    return BackColorClick;

                if (!IsMouseDown && !IsMouseWithinButton)
                    return Parent.BackColor;

                return BackColorHover;
            }
        }

        #endregion

        #region Public Properties

        public Module Module { get; }

        /// <summary>
        /// Looked up again on every read, keyed by module name, Id and Tag as a string (null when
        /// Tag is not a string); the hover handler treats null as no assigned shortcut.
        /// </summary>
        public telteZo.Shortcuts.Shortcut Shortcut => Globals.ShortcutManager.GetShortcut(Module.Name, Id, Tag as string);

        /// <summary>
        /// Created on hover and disposed on mouse-down and mouse-leave.
        /// </summary>
        public ExtendedToolTip ExtendedToolTip { get; set; }

        public string ToolTipText { get; set; }

        public string ToolTipTitle { get; set; }

        public ContextMenuStrip ContextMenu { get; }

        public string Id { get; set; }

        public bool Pressed
        {
            get => pressed;
            // Invalidate makes the next paint pick up the new pressed colors at once.
            set
            {
                pressed = value;
                Invalidate();
            }
        }

        public bool ShowLabel { get; }

        public bool ShowImage { get; }

        public string ImagePath { get; set; }

        /// <summary>
        /// Publicly settable so TaskPaneDropButton can hold the hover look while its menu is open.
        /// </summary>
        public bool IsMouseWithinButton { get; set; }

        /// <summary>
        /// Set on any mouse button press, including the right button that opens the context menu.
        /// </summary>
        public bool IsMouseDown { get; private set; }

        public Color BorderColor { get; set; }

        public Color BorderColorHover { get; set; }

        public Color BackColorHover { get; set; }

        public Color BorderColorClick { get; set; }

        public Color BackColorClick { get; set; }

        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        public TaskPaneButton()
        {
            // UserPaint with AllPaintingInWmPaint and double buffering lets OnPaint draw the whole
            // button itself, and ResizeRedraw repaints it on every size change.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);

            BackColorHover = Color.White;
            BackColorClick = Color.LightGray;
            // A transparent idle border makes OnPaint skip the border rectangle entirely.
            BorderColor = Color.Transparent;
            BorderColorHover = Color.DarkGray;
            BorderColorClick = Color.DarkGray;
            ForeColor = Color.Black;

            // These handlers manage the tooltip and the context menu; the On* overrides below
            // track the mouse state separately.
            MouseHover += TaskPaneButton_MouseHover;
            MouseLeave += TaskPaneButton_MouseLeave;
            MouseDown += TaskPaneButton_MouseDown;

            // Reading Handle creates the window handle so UiHelpers.Zoom can scale the 22-pixel
            // square for this window.
            int size = UiHelpers.Zoom(22, Handle);
            Size = new Size(size, size);
            Margin = new Padding(0);
            Font = new Font("Segoe UI", 8.25f);
        }

        public TaskPaneButton(Module module,
                              string id,
                              bool showLabel,
                              bool showImage,
                              string tag) : this()
        {
            Module = module;
            Id = id;
            ShowLabel = showLabel;
            ShowImage = showImage;
            // The string form of Tag is part of the shortcut key in every ShortcutManager call and
            // is passed to the module's tooltip methods.
            Tag = tag;

            // create context menu
            ContextMenu = new ContextMenuStrip();
            ContextMenu.Renderer = new TaskPaneToolStripRenderer();
            // Submenus open to the left, and TaskPaneToolStripRenderer turns their arrows to
            // match.
            ContextMenu.DefaultDropDownDirection = ToolStripDropDownDirection.Left;
            ContextMenu.Items.Add(TaskPaneButton_Text.AssignShortcut_Label, TaskPaneButton_Text.AssignShortcut_Image).Click += AssignShortcut_Click;
            ContextMenu.Items.Add(TaskPaneButton_Text.RemoveShortcut_Label, TaskPaneButton_Text.RemoveShortcut_Image).Click += RemoveShortcut_Click;
            ContextMenu.Items.Add(new ToolStripSeparator());
            ContextMenu.Items.Add(TaskPaneButton_Text.ManageShortcuts_Label, TaskPaneButton_Text.ManageShortcuts_Image).Click += ManageShortcuts_Click;
        }

        #region Context Menu Event Handlers

        private void ManageShortcuts_Click(object sender, EventArgs e)
        {
            // Modal dialog, disposed once it closes.
            using (var form = new ShortcutsForm())
            {
                PowerPointHelpers.CenterForm(form);
                form.ShowDialog();
            }
        }

        private void AssignShortcut_Click(object sender, EventArgs e) => Globals.ShortcutManager.AssignShortcut(Module, Id, Tag as string);

        private void RemoveShortcut_Click(object sender, EventArgs e)
        {
            // RemoveShortcut reports success as a bool, and either result is shown near the cursor
            // with the module's label for Id.
            if (Globals.ShortcutManager.RemoveShortcut(Module.Name, Id, Tag as string))
            {
                UiHelpers.ShowInformation(string.Format(TaskPaneButton_Text.RemoveShortcut_Success, Module.GetLabel(Id)), FormLocation.NearCursor);
            }
            else
            {
                UiHelpers.ShowInformation(string.Format(TaskPaneButton_Text.RemoveShortcut_Error, Module.GetLabel(Id)), FormLocation.NearCursor);
            }
        }

        #endregion

        #region Control Event Handlers

        private void TaskPaneButton_MouseDown(object sender, MouseEventArgs e)
        {
            // Any open tooltip is removed so it does not stay over the pressed button or its menu.
            ExtendedToolTip?.Dispose();

            if (e.Button == MouseButtons.Right)
            {
                // The point is in button coordinates, so the menu opens left of the button; for
                // example, a 150-pixel menu gets X = -155 and ends 5 pixels before the button's
                // left edge.
                ContextMenu.Show(this, new Point(-ContextMenu.Width - 5, 0));
            }
        }

        private void TaskPaneButton_MouseLeave(object sender, EventArgs e)
        {
            ExtendedToolTip?.Dispose();
        }

        private void TaskPaneButton_MouseHover(object sender, EventArgs e)
        {
            // Buttons without an Id get no tooltip.
            if (string.IsNullOrEmpty(Id))
                return;

            var tag = Tag as string;
            string title = Module.GetToolTipTitle(Id, tag, this);
            string text = Module.GetToolTipText(Id, tag, this);

            // A tooltip is built only when the module supplies a title or a text, and the
            // shortcut's text is included when one is assigned.
            if (title != null || text != null)
            {
                ExtendedToolTip = Shortcut != null
                    ? new ExtendedToolTip(title, Shortcut.Text, text)
                    : new ExtendedToolTip(title, text);
            }
        }

        #endregion

        #region Event Handlers

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Client-coordinate bounds test; because a pressed button keeps receiving moves,
            // leaving while held clears the flag, which moves the paint colors from click to
            // hover.
            if (e.X >= 0 && e.Y >= 0 && e.X < Size.Width && e.Y < Size.Height)
                IsMouseWithinButton = true;
            else
                IsMouseWithinButton = false;

            base.OnMouseMove(e);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            IsMouseWithinButton = true;
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            IsMouseWithinButton = false;
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            IsMouseDown = true;
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            IsMouseDown = false;
            base.OnMouseUp(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            try
            {
                // A 3-pixel padding and a 16-pixel text band, both scaled for this window.
                var padding = UiHelpers.Zoom(3, Handle);
                var textHeight = UiHelpers.Zoom(16, Handle);

                Color fColor;

                if (Enabled)
                    fColor = ForeColor;
                else
                    fColor = Color.DarkGray;

                // Clear fills the whole client area with the state's back color before anything
                // else is drawn.
                e.Graphics.Clear(PaintBackColor);

                // Draw border
                if (!PaintBorderColor.Equals(Color.Transparent))
                {
                    using (Pen borderPen = new Pen(PaintBorderColor))
                    {
                        // Width - 1 and Height - 1 keep a one-pixel pen's right and bottom edges
                        // inside the client area.
                        e.Graphics.DrawRectangle(borderPen, new Rectangle(0, 0, Width - 1, Height - 1));
                    }
                }

                StringFormat format = new StringFormat();
                format.Alignment = StringAlignment.Near;
                format.LineAlignment = StringAlignment.Center;
                format.Trimming = StringTrimming.Word;
                RectangleF textRectangle;

                // Draw image
                if (Image != null)
                {
                    // Text starts right of an image slot of textHeight plus two paddings; unscaled
                    // (padding 3, textHeight 16) this gives X = 21, Y = 3, width Width - 24,
                    // height 16.
                    textRectangle = new RectangleF(textHeight + (padding * 2) - 1, padding, Width - (textHeight + (padding * 3) - 1), textHeight);

                    var imageLeft = padding;
                    // An image wider than the button minus both paddings is shifted left by half
                    // its overflow; for example, a 24-pixel image in a 22-pixel button gives (24 +
                    // 6 - 22) / 2 = 4, so imageLeft = -1 and the image is centered.
                    if (UiHelpers.Zoom(Image.Width, Handle) > Width - (padding * 2))
                        imageLeft -= ((UiHelpers.Zoom(Image.Width, Handle) + (padding * 2)) - Width) / 2;

                    // Centers the image vertically in the text band; a 16-pixel image at zoom 1
                    // gets imageTop = padding.
                    var imageTop = padding + ((textHeight - UiHelpers.Zoom(Image.Height, Handle)) / 2);

                    if (Enabled)
                    {
                        e.Graphics.DrawImage(Image,
                            imageLeft,
                            imageTop,
                            UiHelpers.Zoom(Image.Width, Handle),
                            UiHelpers.Zoom(Image.Height, Handle));
                    }
                    else
                    {
                        // The disabled image is drawn at its own size, without the zoom scaling
                        // used in the enabled branch.
                        ControlPaint.DrawImageDisabled(e.Graphics, Image, imageLeft, imageTop, BackColor);
                    }
                }
                else
                {
                    // Without an image, the text gets the whole client area minus padding on each
                    // side.
                    textRectangle = new RectangleF(padding, padding, Width - (padding * 2), Height - (padding * 2));
                }

                // Draw text
                using (var textBrush = new SolidBrush(fColor))
                {
                    e.Graphics.DrawString(Text, Font, textBrush, textRectangle, format);
                }
            }
            catch (Exception ex)
            {
                // Painting errors are logged instead of being thrown out of the paint message.
                UiHelpers.LogError(ex);
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
                ContextMenu.Dispose();
            // The image is disposed and cleared after base disposal whether or not disposing is
            // true.
            if (Image != null)
            {
                Image.Dispose();
                Image = null;
            }
        }

        #endregion

    }
}
