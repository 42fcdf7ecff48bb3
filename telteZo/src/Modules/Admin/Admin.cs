/*
 * Runs the admin commands: it opens program folders in Explorer, shows the tag and shape-dimension
 * dialogs, opens the error log or zips it for email, refreshes element thumbnails behind a
 * progress form, resets the master's default text size, and copies each non-placeholder shape on
 * the selected slides onto its own new slide. Execute turns a command id into one of these private
 * actions. CreateDropItem builds an "OpenFolder" submenu whose entries keep their folder path in
 * Tag, and folderItem_Click reads that path back when an entry is clicked. RestoreClipboard marks
 * the one command here that copies shapes to the clipboard.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Controls;
using telteZo.Core;
using telteZo.Forms;
using telteZo.Helpers;
using telteZo.Modules.ElementWizard;
using telteZo.Shortcuts;
using Font = Microsoft.Office.Interop.PowerPoint.Font;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using Shapes = Microsoft.Office.Interop.PowerPoint.Shapes;
using ShapeRange = Microsoft.Office.Interop.PowerPoint.ShapeRange;

namespace telteZo.Modules.Admin
{
    using Presentation = Microsoft.Office.Interop.PowerPoint.Presentation;
    public class Admin : Module
    {
        /// <summary>
        /// An id that matches no case does nothing. The tag argument is not read here.
        /// </summary>
        public override void Execute(string id, object sender, string tag)
        {
            switch (id)
            {
                case "Admin":
                    // The "Admin" id opens the dropdown of the button that raised it. A sender of
                    // any other type is ignored.
                    TaskPaneDropButton btn = sender as TaskPaneDropButton;
                    if (btn != null)
                        btn.ShowDropdown();
                    break;
                case "ShowTagInspector":
                    ShowTagInspector();
                    break;
                case "ShapeDimensions":
                    ShowShapeDimensions();
                    break;
                case "SetDefaultFontSize":
                    SetDefaultFontSize();
                    break;
                case "SingleOutObjectsOnSelectedSlides":
                    SingleOutObjectsOnSelectedSlides();
                    break;
                case "UpdateThumbs":
                    UpdateThumbs();
                    break;
                case "ExtractAllIcons":
                    ImageMsoHelpers.ExtractAllIcons();
                    break;
                case "OpenErrorLog":
                    OpenErrorLog();
                    break;
                case "EmailErrorLog":
                    EmailErrorLog();
                    break;
                case "OpenCustomizationFolder":
                    OpenFolder(Paths.Customization);
                    break;
                case "OpenLogsFolder": 
                    OpenFolder(Paths.Logs);
                    break;
                case "OpenProgramFolder": 
                    OpenFolder(Paths.Program);
                    break;
                case "OpenTempFolder": 
                    OpenFolder(Paths.Temp);
                    break;
                case "OpenUserFolder": 
                    OpenFolder(Paths.User);
                    break;
            }
        }

        /// <summary>
        /// Hands the path to explorer.exe as its argument, without checking that the folder exists.
        /// </summary>
        private void OpenFolder(string path)
        {
            System.Diagnostics.Process.Start("explorer.exe", path);
        }

        private void EmailErrorLog()
        {
            // Checking first means a missing log gets its own warning, not the general failure
            // message from the catch block.
            if (!File.Exists(Paths.ErrorLog))
            {
                UiHelpers.ShowWarning(ResourceManager.GetString("ErrorLog_NotFound"), FormLocation.NearCursor);
                return;
            }

            try
            {
                // The hashUserName setting decides whether the hashed or the plain license user
                // name goes into the zip's file name.
                string user = Settings.Read("hashUserName", false) ?
                    LicenseManager.HashedUserName : LicenseManager.UserName;
                // The name is built from the log's base name, the user, a yyMMdd_HHmmss timestamp
                // and ".zip", and the file is placed in the Transient folder. The invariant
                // culture keeps the timestamp digits the same on every locale. Two sends within
                // the same second produce the same name.
                string fileName = Alphaleonis.Win32.Filesystem.Path.Combine(Paths.Transient, 
                    $"{Alphaleonis.Win32.Filesystem.Path.GetFileNameWithoutExtension(Paths.ErrorLog)}_{user}_{DateTime.Now.ToString("yyMMdd_HHmmss", System.Globalization.CultureInfo.InvariantCulture)}.zip");

                // The using block disposes the archive, so the zip is written and closed before
                // its path is given to the mail step. The entry takes only the log's file name,
                // with no folder part.
                using (ZipArchive zip = ZipFile.Open(fileName, ZipArchiveMode.Create))
                    zip.CreateEntryFromFileLongPath(Paths.ErrorLog, Alphaleonis.Win32.Filesystem.Path.GetFileName(Paths.ErrorLog), CompressionLevel.Optimal);

                // The body is empty and no attachment is passed here. The zip path goes to
                // ShowDragAttachments on its own afterwards.
                MailHelpers.CreateEmail(
                    to: "support@vendor.example",
                    subject: "Slide Toolkit - Error Log",
                    body: "");
                MailHelpers.ShowDragAttachments(new string[] { fileName });
            }
            catch(Exception ex)
            {
                // A failure while zipping or building the mail is logged and shown as a single
                // generic warning.
                UiHelpers.LogError(ex);
                UiHelpers.ShowWarning(ResourceManager.GetString("EmailErrorLog_Error"), FormLocation.NearCursor);
            }
        }

        private void OpenErrorLog()
        {
            try
            {
                // Process.Start on a file path opens it with the program the shell associates with
                // it. A missing file throws, and the catch reports that as the log not being
                // found.
                System.Diagnostics.Process.Start(Paths.ErrorLog);
            }
            catch(Exception ex)
            {
                UiHelpers.LogError(ex);
                UiHelpers.ShowWarning(ResourceManager.GetString("ErrorLog_NotFound"), FormLocation.NearCursor);
            }
        }
        
        public void UpdateThumbs()
        {
            // Button2 is Cancel in an OK/Cancel box, so pressing Enter leaves the thumbnails
            // unchanged.
            DialogResult result = UiHelpers.AskQuestion(ResourceManager.GetString("UpdateThumbs_Confirm"), MessageBoxButtons.OKCancel, MessageBoxDefaultButton.Button2, FormLocation.NearCursor, MessageBoxIcon.Question);
            if (result == DialogResult.Cancel) return;

            Forms.Progress frm = new Forms.Progress(false);
            frm.Title = ResourceManager.GetString("UpdateThumbs_Progress_Title");
            frm.Heading = ResourceManager.GetString("UpdateThumbs_Progress_Heading");
            frm.Info = "";

            // Show plus Refresh paints the form before the long, synchronous update takes over the
            // UI thread.
            frm.Show();
            frm.Refresh();

            ElementWizard.ElementWizard.UpdateThumbs(frm);

            frm.Close();
        }

        public override ToolStripItem CreateDropItem(string id, string label, string toolTipTitle, string toolTipText, string tag)
        {
            #region folders
            // Only the "OpenFolder" id gets a custom item. Every other id falls through to the
            // base implementation.
            if (id.Equals("OpenFolder"))
            {
                ToolStripMenuItem item = new ToolStripMenuItem()
                { DropDownDirection = ToolStripDropDownDirection.Left };
                // An empty label falls back to the resource text.
                item.Text = label.Length > 0 ? label : ResourceManager.GetString("OpenFolder_Label");
                item.Image = (Image)ResourceManager.GetObject("OpenFolder_Image");

                // Each of the five entries stores its folder path in Tag, so all of them share
                // folderItem_Click. They cover the same folders as Execute's Open…Folder cases.
                ToolStripMenuItem child1 = new ToolStripMenuItem();
                child1.Text = ResourceManager.GetString("OpenCustomizationFolder_Label");
                child1.Click += folderItem_Click;
                child1.Tag = Paths.Customization;
                item.DropDown.Items.Add(child1);

                ToolStripMenuItem child2 = new ToolStripMenuItem();
                child2.Text = ResourceManager.GetString("OpenLogsFolder_Label");
                child2.Click += folderItem_Click;
                child2.Tag = Paths.Logs;
                item.DropDown.Items.Add(child2);

                ToolStripMenuItem child3 = new ToolStripMenuItem();
                child3.Text = ResourceManager.GetString("OpenProgramFolder_Label");
                child3.Click += folderItem_Click;
                child3.Tag = Paths.Program;
                item.DropDown.Items.Add(child3);

                ToolStripMenuItem child4 = new ToolStripMenuItem();
                child4.Text = ResourceManager.GetString("OpenTempFolder_Label");
                child4.Click += folderItem_Click;
                child4.Tag = Paths.Temp;
                item.DropDown.Items.Add(child4);

                ToolStripMenuItem child5 = new ToolStripMenuItem();
                child5.Text = ResourceManager.GetString("OpenUserFolder_Label");
                child5.Click += folderItem_Click;
                child5.Tag = Paths.User;
                item.DropDown.Items.Add(child5);

                return item;
            }
            #endregion

            return base.CreateDropItem(id, label, toolTipTitle, toolTipText, tag);
        }

        /// <summary>
        /// Does nothing if the sender is not a menu item or its Tag is not a string.
        /// </summary>
        private void folderItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem btn = sender as ToolStripMenuItem;
            if (btn != null)
            {
                string path = btn.Tag as string;
                if (path != null)
                {
                    System.Diagnostics.Process.Start("explorer.exe", path);
                }
            }
        }



        private void ShowTagInspector()
        {
            // ShowDialog is modal and does not dispose the form when it closes, so it is disposed
            // here once the dialog returns.
            TagInspectorForm frm = new TagInspectorForm();
            PowerPointHelpers.GlueFormToTaskPane(frm);
            frm.ShowDialog();
            frm.Dispose();
        }

        private void ShowShapeDimensions()
        {
            if (!PowerPointHelpers.HasShapeSelection(1, 1)) return;

            ShapeDimensionsForm frm = new ShapeDimensionsForm();
            PowerPointHelpers.GlueFormToTaskPane(frm);
            frm.ShowDialog();
            frm.Dispose();
        }

        public void SetDefaultFontSize()
        {
            // Sets all nine levels of the slide master's default text style to the same point
            // size.
            if (!PowerPointHelpers.HasActivePresentation()) return;

            // The size is fixed at 12 points.
            float size = 12;
            Presentation pres = PowerPointHelpers.PptApp.ActivePresentation;
            Master master = pres.SlideMaster;
            TextStyles styles = master.TextStyles;
            TextStyle style = styles[PpTextStyleType.ppDefaultStyle];
            TextStyleLevels levels = style.Levels;

            // Text style levels are indexed from 1 to 9 in the COM collection. Each level and its
            // font are released as soon as they are set.
            for (int i = 1; i <= 9; i++)
            {
                TextStyleLevel lev = levels[i];
                Font font = lev.Font;
                font.Size = size;
                Marshal.ReleaseComObject(font);
                Marshal.ReleaseComObject(lev);
            }

            Marshal.ReleaseComObject(levels);
            Marshal.ReleaseComObject(style);
            Marshal.ReleaseComObject(styles);
            Marshal.ReleaseComObject(master);
            Marshal.ReleaseComObject(pres);
        }

        public void SingleOutObjectsOnSelectedSlides()
        {
            // Stops quietly unless the presentation is fully downloaded and at least one slide is
            // selected.
            if (!PartialDownloadHelpers.IsFullyDownloaded(null, false)) return;
            if (!PowerPointHelpers.HasSlideSelection()) return;

            // Hold ctrl while exceting to create the slide but not to copy the objects yet
            bool createEmptySlides = ShortcutManager.CtrlDown;

            DocumentWindow win = PowerPointHelpers.PptApp.ActiveWindow;
            Presentation pres = win.Presentation;
            Slides slds = pres.Slides;
            Selection sel = win.Selection;
            SlideRange slds2 = sel.SlideRange;

            // Store the SlideIDs in a list because after a paste action the slide range won't work anymore
            List<int> slideIds = new List<int>();
            // Each slide is looked up again by ID inside the loop, so only the slides selected at
            // the start are processed. Slides appended during the loop are never visited.
            foreach (Slide sld in slds2) slideIds.Add(sld.SlideID);

            int count = 0;
            foreach (int slideId in slideIds)
            {
                Slide sld1 = slds.FindBySlideID(slideId);
                Shapes shps = sld1.Shapes;

                foreach (Shape shp in shps)
                {
                    if (shp.Type != MsoShapeType.msoPlaceholder)
                    {
                        // Every non-placeholder shape gets a new blank slide appended at Count +
                        // 1. Count goes up even if the paste that follows fails.
                        Slide sld2 = slds.Add(slds.Count + 1, PpSlideLayout.ppLayoutBlank);
                        count += 1;

                        shp.Copy();
                        System.Threading.Thread.Sleep(20); // Give PowerPoint a bit of time to wake up
                        // Waits until the clipboard holds shapes before the paste is tried.
                        ClipboardHelpers.WaitForShapes();
                        Shapes newShps = sld2.Shapes;

                        object settingSlideViewMode;
                        // TryPaste runs before the Ctrl check, so the paste is attempted either
                        // way; holding Ctrl only skips the centering. Align with msoTrue centres
                        // the pasted shapes horizontally and vertically on the slide.
                        if(PowerPointHelpers.TryPaste(() => newShps.Paste(), out settingSlideViewMode, 20, 50) && !createEmptySlides) // Middle align the resulting shape
                        {
                            // The pasted ShapeRange comes back through the out parameter as an
                            // object and is cast here.
                            ShapeRange newShpRng = (ShapeRange)settingSlideViewMode;
                            newShpRng.Align(MsoAlignCmd.msoAlignCenters, MsoTriState.msoTrue);
                            newShpRng.Align(MsoAlignCmd.msoAlignMiddles, MsoTriState.msoTrue);
                            Marshal.ReleaseComObject(newShpRng);
                        }

                        Marshal.ReleaseComObject(newShps);
                        Marshal.ReleaseComObject(sld2);
                    }

                    // Each shape is released whether it was copied or not.
                    Marshal.ReleaseComObject(shp);
                }

                Marshal.ReleaseComObject(shps);
                Marshal.ReleaseComObject(sld1);
            }

            Marshal.ReleaseComObject(slds2);
            Marshal.ReleaseComObject(sel);
            Marshal.ReleaseComObject(slds);
            Marshal.ReleaseComObject(pres);
            Marshal.ReleaseComObject(win);

            // The message reports count, which is the number of slides added.
            UiHelpers.ShowInformation(string.Format(ResourceManager.GetString("SingleOutObjectsOnSelectedSlides_Success"), count), FormLocation.NearCursor, false);
        }

        public override bool RestoreClipboard(string id)
        {
            // True only for SingleOutObjectsOnSelectedSlides, the one command here that copies
            // shapes to the clipboard.
            if (id == "SingleOutObjectsOnSelectedSlides") return true;
            return false;
        }
    }

}
