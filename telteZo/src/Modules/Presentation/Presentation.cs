/*
 * Dispatches presentation commands by id: new presentation and apply template through the template
 * selection form, open and save through built-in commands, revealing the file location, the quick
 * customization wizard, and a grid slideshow. A static constructor wires one shared shortcut
 * manager and the SlideShowEnd handler once per process. For a grid slideshow, SlideShow records
 * the active presentation's full name and activates the shortcut manager before starting the show.
 * While the manager is active, Left and Right keys jump over hidden slides and slides whose layout
 * id is "D". When a recorded presentation's show ends, the manager is deactivated and the name is
 * removed. The SetStyle dropdown is rebuilt from StyleManager each time it opens, and its paint
 * handlers keep the enabled and checked states current.
 */
using rendavo.Modules.Presentation;
using telteZo.Helpers;
using telteZo.Styles;
using telteZo.Shortcuts;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using PPT = Microsoft.Office.Interop.PowerPoint;

namespace telteZo.Modules.Presentation
{
    public class Presentation : Module
    {
        #region Variables
        /// <summary>
        /// One manager for the process; active only between a grid slideshow start and its end.
        /// </summary>
        private static GridSlideShowShortcutManager shortcutManager;
        /// <summary>
        /// Full names of presentations started as grid slideshows; each start adds one entry and
        /// each matching end removes one.
        /// </summary>
        private static List<string> gridPresentations;

        /// <summary>
        /// Runs once before first use, so the handlers are attached a single time for the process
        /// lifetime regardless of how many instances exist.
        /// </summary>
        static Presentation()
        {
            shortcutManager = new GridSlideShowShortcutManager();
            shortcutManager.Keyboard += ShortcutManager_Keyboard;
            gridPresentations = new List<string>();
            PowerPointHelpers.PptApp.SlideShowEnd += PptApp_SlideShowEnd;
        }
        #endregion

        #region Executions
        /// <summary>
        /// Ids not listed here are ignored.
        /// </summary>
        public override void Execute(string id, object sender, string tag)
        {
            switch (id)
            {
                case "NewPresentation":
                    NewPresentation(sender);
                    break;
                case "ApplyTemplate":
                    ApplyTemplate(sender);
                    break;
                case "FindInWindowsExplorer":
                    FindInWindowsExplorer();
                    break;
                case "OpenPresentation":
                    OpenPresentation();
                    break;
                case "SavePresentation":
                    SavePresentation();
                    break;
                case "ShowQuickCustomizationWizard":
                    ShowQuickCustomizationWizard();
                    break;
                case "GridSlideShowFromBeginning":
                    SlideShow(false);
                    break;
                case "GridSlideShowFromCurrent":
                    SlideShow(true);
                    break;
            }
        }

        /// <summary>
        /// Static, so subscribers receive new presentations from any instance; it is raised through
        /// OnAfterNewPresentation.
        /// </summary>
        public static event EventHandler<PresentationEventArgs> AfterNewPresentation;

        public Presentation() : base()
        {
        }

        private void ShowQuickCustomizationWizard()
        {
            QuickCustomizationForm qcw = new QuickCustomizationForm(false, false, null);
            qcw.Show();
        }

        private void OpenPresentation()
        {
            PowerPointHelpers.ExecuteMso("FileOpen");
        }
        private void SavePresentation()
        {
            if (PowerPointHelpers.HasActivePresentation(true, true))
                PowerPointHelpers.ExecuteMso("FileSave");
        }

        public override ToolStripItem CreateDropItem(string id, string label, string toolTipTitle, string toolTipText, string tag)
        {
            switch (id)
            {
                case "SetStyle":
                    ToolStripMenuItem mnuSetStyle = new ToolStripMenuItem() { DropDownDirection = ToolStripDropDownDirection.Left };
                    // An empty label falls back to the "SetStyle_Label" resource.
                    mnuSetStyle.Text = label.Length > 0 ? label : ResourceManager.GetString(id + "_Label");
                    mnuSetStyle.Image = (Image)ResourceManager.GetObject(id + "_Image");

                    mnuSetStyle.Paint += new PaintEventHandler(StyleMenuItem_Paint);
                    mnuSetStyle.DropDownOpening += new EventHandler(StyleMenuItem_DropDownOpening);
                    
                    // dropdown items are set when opening
                    ToolStripMenuItem emptyItem = new ToolStripMenuItem(); // dummy item (invisible item)
                    // The submenu needs at least one item to show its arrow and raise
                    // DropDownOpening; the handler clears this placeholder.
                    mnuSetStyle.DropDown.Items.Add(emptyItem);

                    return mnuSetStyle;
            }

            return base.CreateDropItem(id, label, toolTipTitle, toolTipText, tag);
        }

        /// <summary>
        /// Rebuilt on every open so the list reflects the current styles and the active one.
        /// </summary>
        private void StyleMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            ToolStripMenuItem mnuItem = sender as ToolStripMenuItem;

            mnuItem.DropDown.Items.Clear();

            Styles.Style currentStyle = Styles.StyleManager.GetStyle(false);

            foreach (Style loopStyle in StyleManager.Styles.Values)
            {
                if (loopStyle.TemplateOnly)
                    continue;

                // A hidden style is still listed when it is the current one, so the checked item
                // remains visible.
                if (loopStyle.Hidden && (loopStyle != currentStyle))
                    continue;

                // setStyle item
                ToolStripMenuItem mnuSetStyleItem = new ToolStripMenuItem();

                mnuSetStyleItem.Text = loopStyle.Name;
                mnuSetStyleItem.Click += new EventHandler(StyleItem_Click);
                mnuSetStyleItem.Paint += new PaintEventHandler(StyleItem_Paint);
                mnuSetStyleItem.Tag = loopStyle;

                mnuItem.DropDown.Items.Add(mnuSetStyleItem);
            }
            mnuItem.DropDown.Items.Add(new ToolStripSeparator());

            ToolStripMenuItem mnuRemoveStyle = new ToolStripMenuItem();

            mnuRemoveStyle.Text = ResourceManager.GetString("SetStyle_NotSet");
            mnuRemoveStyle.Click += new EventHandler(StyleItem_Click);
            mnuRemoveStyle.Paint += new PaintEventHandler(StyleItem_Paint);
            // A null Tag is how StyleItem_Click and StyleItem_Paint recognise the "not set" entry.
            mnuRemoveStyle.Tag = null;

            mnuItem.DropDown.Items.Add(mnuRemoveStyle);

        }

        /// <summary>
        /// Enabled state is recomputed on each paint; errors are logged so painting does not throw.
        /// </summary>
        private void StyleMenuItem_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                ToolStripMenuItem mnu = sender as ToolStripMenuItem;
                if (mnu == null)
                    return;

                mnu.Enabled = PowerPointHelpers.HasActivePresentation(false, true);
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
        }

        private void StyleItem_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                ToolStripMenuItem mnu = sender as ToolStripMenuItem;
                if (mnu != null)
                {
                    Style style = mnu.Tag as Style;
                    // For the "not set" item the null Tag makes it checked exactly when GetStyle
                    // returns null.
                    mnu.Checked = style == StyleManager.GetStyle(false);
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
        }

        private void StyleItem_Click(object sender, EventArgs e)
        {
            // The handler is attached only to ToolStripMenuItems, so the cast holds.
            Style style = ((ToolStripMenuItem)sender).Tag as Style;

            if (style == null)
                StyleManager.RemoveStyle();
            else
                StyleManager.SetStyle(style);

            // Ribbon and color bar are refreshed so they reflect the newly set or removed style.
            telteZo.Ribbon.RibbonManager.Invalidate();
            TaskPaneManager.InvalidateCurrentColorBar();
        }

        private void ApplyTemplate(object sender)
        {
            if (!PowerPointHelpers.HasActivePresentation(true, true))
                return;

            // Uses this module's task pane or else the current one; the last argument tells
            // whether a task pane button invoked it.
            using (SelectTemplateForm form = new SelectTemplateForm(true, TaskPane ?? TaskPaneManager.GetCurrentTaskPane(), sender is Controls.TaskPaneButton))
            {
                form.ShowDialog();
            }
        }
        private void NewPresentation(object sender)
        {
            using (SelectTemplateForm form = new SelectTemplateForm(false, TaskPane ?? TaskPaneManager.GetCurrentTaskPane(), sender is Controls.TaskPaneButton))
            {
                form.ShowDialog();

                // A style chosen in the form takes precedence over the plain RunQCW flag; both are
                // read after the dialog closes but before the form is disposed.
                if (form.QCWStyle != null)
                {
                    QuickCustomizationForm qcw = new QuickCustomizationForm(false, false, form.QCWStyle);
                    qcw.Show();
                }
                else if (form.RunQCW)
                {
                    QuickCustomizationForm qcw = new QuickCustomizationForm(false, false, null);
                    qcw.Show();
                }
            }
        }

        private void FindInWindowsExplorer()
        {
            if (!PowerPointHelpers.HasActivePresentation(true, false))
                return;

            PPT.Presentation pptx = null;
            try
            {
                pptx = PowerPointHelpers.PptApp.ActivePresentation;

                // An empty Path means the presentation has never been saved.
                if (pptx.Path.Length == 0)
                    UiHelpers.ShowInformation(ResourceManager.GetString("FindInWindowsExplorer_NotSavedToDisk"), FormLocation.NearCursor, false);
                else
                {
                    if (pptx.FullName.StartsWith("http", StringComparison.Ordinal))
                    {
                        // online presentation
                        if (pptx.FullName.LastIndexOf("/") > 6)
                            System.Diagnostics.Process.Start(pptx.FullName.Substring(0, pptx.FullName.LastIndexOf("/")));
                    }
                    else
                    {
                        // local presentation
                        System.Diagnostics.Process.Start("explorer.exe", "/select, \"" + pptx.FullName + "\"");
                    }
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
            finally
            {
                // Released in finally so the COM reference is dropped on success and on error.
                if (pptx != null)
                    Marshal.ReleaseComObject(pptx);
            }

        }
        #endregion

        #region AfterNewPresentation Event
        /// <summary>
        /// Raised with a null sender since the event is static.
        /// </summary>
        public static void OnAfterNewPresentation(PPT.Presentation newPptx, PPT.Presentation actPptx = null)
        {
            AfterNewPresentation?.Invoke(null, new PresentationEventArgs(newPptx, actPptx));
        }
        #endregion

        #region SlideShow
        public static void SlideShow(bool fromCurrent)
        {
            if (!PowerPointHelpers.HasActivePresentation(true, true))
                return;

            try
            {
                // Prepared before the show starts, so the shortcut manager is already active when
                // the first arrow key arrives.
                PrepareGridSlideShow();
                PowerPointHelpers.ExecuteMso(fromCurrent ? "SlideShowFromCurrent" : "SlideShowFromBeginning");
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
        }

        /// <summary>
        /// Grid slideshow commands leave focus where it is instead of resetting it.
        /// </summary>
        public override void ResetFocus(string id, ref bool reset)
        {
            if (id.StartsWith("GridSlideShow", StringComparison.Ordinal))
                reset = false;
        }

        /// <summary>
        /// Activates the manager first, then records the active presentation's name; if reading the
        /// name fails, the error is only logged.
        /// </summary>
        private static void PrepareGridSlideShow()
        {
            shortcutManager.Activate();

            PPT.Presentation pptx = null;
            try
            {
                pptx = PowerPointHelpers.PptApp.ActivePresentation;
                gridPresentations.Add(pptx.FullName);
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
            finally
            {
                if (pptx != null)
                    Marshal.ReleaseComObject(pptx);
            }
        }

        /// <summary>
        /// Left or Right searches from the neighbouring position in that direction for the first
        /// slide that is not hidden and whose layout id is not "D", then jumps there. Example: at
        /// position 3 with slide 4 hidden and slide 5 normal, Right goes to 5. Other keys pass
        /// through unhandled.
        /// </summary>
        private static void ShortcutManager_Keyboard(object sender, KeyboardEventArgs e)
        {
            if ((e.Key != Keys.Left) && (e.Key != Keys.Right))
                return;

            PPT.Presentation pptx = null;
            PPT.SlideShowWindow ssw = null;
            PPT.SlideShowView view = null;
            PPT.Slides slides = null;
            try
            {
                pptx = PowerPointHelpers.PptApp.ActivePresentation;
                slides = pptx.Slides;
                ssw = pptx.SlideShowWindow;
                view = ssw.View;

                // The position within the running show; in a named show this is the index in that
                // show, not the slide index.
                int actPos = view.CurrentShowPosition;
                int maxPos = slides.Count;

                // Compares against the presentation's slide count even for a named show.
                if (actPos > 0 && actPos <= slides.Count)
                {
                    // check if we are running a named slideshow
                    if (view.IsNamedShow == Microsoft.Office.Core.MsoTriState.msoTrue)
                    {
                        PPT.SlideShowSettings set = pptx.SlideShowSettings;
                        PPT.NamedSlideShows shows = set.NamedSlideShows;
                        PPT.NamedSlideShow namedSlideShow = shows[view.SlideShowName];
                        object[] showIDs = namedSlideShow.SlideIDs;

                        // The first element of SlideIDs is skipped, so showSlides[k - 1] is the
                        // slide id the loop uses for show position k.
                        int[] showSlides = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Cast<int>(System.Linq.Enumerable.Skip(showIDs, 1)));
                        bool forward = (e.Key == Keys.Right);
                        int namedPos = actPos + (forward ? 1 : -1);
                        // Each candidate position needs a linear scan of all slides to find the
                        // slide whose SlideID matches.
                        while ((forward ? (namedPos <= showSlides.Length) : (namedPos > 0)))
                        {
                            for (int slideID = 1; slideID <= slides.Count; slideID++)
                            {
                                PPT.Slide slide = slides[slideID];
                                bool foundID = false;
                                // The jump uses namedPos, a show position, while the slide was
                                // found by its id in the whole presentation.
                                if (slide.SlideID == showSlides[namedPos - 1])
                                {
                                    PPT.SlideShowTransition transition = slide.SlideShowTransition;
                                    if ((transition.Hidden == Microsoft.Office.Core.MsoTriState.msoFalse) && (StyleManager.GetLayoutId(slide) != "D"))
                                    {
                                        view.GotoSlide(namedPos, Microsoft.Office.Core.MsoTriState.msoTrue);
                                        e.Handled = true;
                                    }
                                    Marshal.ReleaseComObject(transition);
                                    foundID = true;
                                }
                                Marshal.ReleaseComObject(slide);
                                // Scanning stops at the matching id even when that slide is
                                // skipped; the outer loop then moves to the next position.
                                if (foundID)
                                    break;
                            }
                            if (e.Handled)
                                break;
                            namedPos += (forward ? 1 : -1);
                        }
                        Marshal.ReleaseComObject(namedSlideShow);
                        Marshal.ReleaseComObject(shows);
                        Marshal.ReleaseComObject(set);
                    }
                    else
                    {
                        // we are in the standard slideshow, just use the corresponding position

                        bool forward = (e.Key == Keys.Right);
                        // In a standard show the show position equals the slide index.
                        int pos = actPos + (forward ? 1 : -1);
                        while ((forward ? (pos <= maxPos) : (pos > 0)))
                        {
                            PPT.Slide slide = slides[pos];
                            PPT.SlideShowTransition transition = slide.SlideShowTransition;
                            if ((transition.Hidden == Microsoft.Office.Core.MsoTriState.msoFalse) && (StyleManager.GetLayoutId(slide) != "D"))
                            {
                                view.GotoSlide(pos, Microsoft.Office.Core.MsoTriState.msoTrue);
                                e.Handled = true;
                            }
                            Marshal.ReleaseComObject(transition);
                            Marshal.ReleaseComObject(slide);

                            if (e.Handled)
                                break;
                            pos += (forward ? 1 : -1);
                        }
                    }
                }
                // Set regardless of the outcome, so an arrow key is consumed even at the first or
                // last eligible slide, where no jump happens.
                e.Handled = true;
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
            finally
            {
                // Releases the COM objects in reverse order of acquisition; the ones released
                // inside the loops are not touched here.
                if (view != null)
                    Marshal.ReleaseComObject(view);
                if (ssw != null)
                    Marshal.ReleaseComObject(ssw);
                if (slides != null)
                    Marshal.ReleaseComObject(slides);
                if (pptx != null)
                    Marshal.ReleaseComObject(pptx);
            }
        }

        private static void PptApp_SlideShowEnd(PPT.Presentation Pres)
        {
            // Preview shows are ignored.
            if (PowerPointHelpers.IsPreviewMode(Pres))
                return;

            try
            {
                string scrFileName = Pres.FullName;
                // Only shows recorded by PrepareGridSlideShow deactivate the manager; matching is
                // by full name.
                if (gridPresentations.Contains(scrFileName))
                {
                    shortcutManager.Deactivate();
                    gridPresentations.Remove(scrFileName);
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
        }
        #endregion
    }
}
