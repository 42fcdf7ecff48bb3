/*
 * Shows a topmost window that lists files the user must drag into an e-mail draft, and deletes
 * those files on close unless a drag ended with a Copy effect. The constructor loads DPI-scaled
 * normal and hover bitmaps, localized texts and the file-name list. The picture is the drag source
 * and bobs on a timer while the mouse is away from it. During a drag, a transparent overlay covers
 * the form and pauses the animation, and it is undocked when the drag ends.
 */
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.XtraEditors;

using Alphaleonis.Win32.Filesystem;

using telteZo.Helpers;
using telteZo.Resources;

using ResourceForms = telteZo.Resources.Forms.DragAttachments;

namespace telteZo.Forms
{
    public class TransparentPanel : Panel
    {
        protected override CreateParams CreateParams
        {
            get
            {
                var cp = base.CreateParams;
                cp.ExStyle |= 0x00000020; //Turn on WS_EX_TRANSPARENT
                return cp;
            }
        }

        /// <summary>
        /// Skipping the background paint lets the controls under the panel show through it.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            //do nothing
        }
    }

    public partial class DragAttachments : XtraForm
    {
        /// <summary>
        /// Looks up the localized strings that replace the designer texts in the constructor.
        /// </summary>
        private static readonly CustomizableResourceManager resources = new CustomizableResourceManager(typeof(ResourceForms));

        private Bitmap dragImageNormal;
        private Bitmap dragImageSelected;

        private readonly System.Collections.Generic.IEnumerable<string> attachments;
        private bool success = false;
        /// <summary>
        /// Counts timer ticks; only ticks % 16 matters, as the phase of the bobbing motion.
        /// </summary>
        private long ticks = 0;
        /// <summary>
        /// The picture's resting Y, captured after layout; each animation tick offsets from it.
        /// </summary>
        private int top;

        public DragAttachments(System.Collections.Generic.IEnumerable<string> attachments)
        {
            InitializeComponent();

            this.attachments = attachments;

            DpiHelpers.ScaleImagesForHighDpi(this);

            // The resource bitmap is disposed here; the scaled result is kept in the field and
            // freed in FormClosed and Dispose.
            using (Bitmap image = ResourceForms.DragAttachments_Image)
            {
                this.dragImageNormal = DpiHelpers.ScaleImageForHighDpi(image, this.Handle);
            }
            using (Bitmap image = ResourceForms.DragAttachmentsSelected_Image)
            {
                this.dragImageSelected = DpiHelpers.ScaleImageForHighDpi(image, this.Handle);
            }

            Logo.Image = UiHelpers.GetLogo(Handle, false);

            DragImage.Image = dragImageNormal;
            // Putting the overlay at the top of the z-order lets it cover every other control once
            // it is docked Fill.
            DropOverlay.BringToFront();

            this.top = DragImage.Top;

            this.Text = resources.GetString("Form_Text");
            Heading.Text = resources.GetString("Heading_Text");
            DraftLabel.Text = resources.GetString("DraftLabel_Text");
            Tips.Text = resources.GetString("Tips_Text");
            Tip1.Text = resources.GetString("Tip1_Text");
            Tip1.ToolTip = resources.GetString("Tip1_ToolTip");
            Tip2.Text = resources.GetString("Tip2_Text");
            Tip2.ToolTip = resources.GetString("Tip2_ToolTip");
            DoneButton.Text = resources.GetString("DoneButton_Text");

            // Shows only file names, one per line; the full paths stay in attachments for the drag
            // and for deletion.
            Attachments.Text = string.Join("\r\n", attachments.Select(f => Path.GetFileName(f)));
        }

        private void DragImage_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                // Do this so that we do not loose the whole form when Word grabs the cursor.
                // We dock it back in after we get the data back from Word.
                DropOverlay.Dock = DockStyle.Fill;

                var files = new StringCollection();
                files.AddRange(attachments.ToArray());
                var data = new DataObject();
                data.SetFileDropList(files);

                // DoDragDrop blocks until the drag ends, and only a Copy result marks success,
                // which keeps the files from being deleted on close.
                if (DragImage.DoDragDrop(data, DragDropEffects.Copy) == DragDropEffects.Copy)
                {
                    this.success = true;
                }
            }
            finally
            {
                // Runs even if the drag throws, so the overlay never stays over the form and the
                // animation can resume.
                DropOverlay.Dock = DockStyle.None;
            }
        }

        private void Tip1_Click(object sender, EventArgs e)
        {
            ToolTipController.ShowHint(Tip1.ToolTip, Tip1, ToolTipLocation.BottomLeft);
        }

        private void Tip2_Click(object sender, EventArgs e)
        {
            ToolTipController.ShowHint(Tip2.ToolTip, Tip2, ToolTipLocation.BottomLeft);
        }

        private void DoneButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void DragAttachments_FormClosed(object sender, FormClosedEventArgs e)
        {
            dragImageNormal.Dispose();
            dragImageSelected.Dispose();

            // Files are kept only after a successful drag; each delete failure is swallowed so the
            // remaining files are still tried.
            if (!success)
            {
                // Attempt to delete files
                foreach (var file in attachments)
                {
                    try
                    {
                        File.Delete(file);
                    }
                    catch { };
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            dragImageNormal.Dispose();
            dragImageSelected.Dispose();

            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void DragImage_MouseEnter(object sender, EventArgs e)
        {
            // Hovering swaps in the selected image and stops the bobbing, so the image holds still
            // for the user to grab.
            DragImage.Image = dragImageSelected;
            AnimationTimer.Enabled = false;
        }

        private void DragImage_MouseLeave(object sender, EventArgs e)
        {
            DragImage.Image = dragImageNormal;
            AnimationTimer.Enabled = true;
        }

        private void DropOverlay_DragDrop(object sender, DragEventArgs e)
        {
            // A drop onto the form's own overlay reports None, so DoDragDrop does not return Copy
            // and the drag does not count as success.
            e.Effect = DragDropEffects.None;
        }

        private void DropOverlay_DragEnter(object sender, DragEventArgs e)
        {
            // Reporting Copy while the drag is over the overlay lets the drag continue across the
            // form.
            e.Effect = DragDropEffects.Copy;
        }

        private void DropOverlay_DragLeave(object sender, EventArgs e)
        {
        }

        private void DropOverlay_DragOver(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.Copy;
        }

        private void AnimationTimer_Tick(object sender, EventArgs e)
        {
            // While the overlay is docked Fill, a drag is running, so the image is not moved.
            if (DropOverlay.Dock == DockStyle.Fill)
            {
                return;
            }

            // Offset = round(Zoom(2) * cos(pi/8 * k)) with k = ticks % 16, one cycle per 16 ticks
            // (640 ms at 40 ms). If Zoom(2) is 2, k = 0..4 gives offsets 2, 2, 1, 1, 0, and k = 8
            // gives -2.
            DragImage.Top = this.top + (int)Math.Round(UiHelpers.Zoom(2, Handle) * Math.Cos(Math.PI / 8 * (ticks % 16)), 0);
            ticks += 1;
        }

        private void DragAttachments_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Stopping the timer as closing begins keeps ticks from moving the image on a form
            // that is shutting down.
            AnimationTimer.Enabled = false;
        }
    }
}
