/*
 * Provides PowerPoint formatting commands: it turns ribbon command ids into actions, records and
 * reapplies the bounds and gaps of selected shapes, builds drop-down menus from a style's
 * FormatWizard.xml and a per-user MyFormats.xml, and applies XML presets to shapes, group items,
 * table cells or text ranges. SavePositionAndSize fills the instance lists savePositions and
 * saveSizes, and ApplyPosition, ApplySize and ApplyDistance read them later. Presets are found by
 * id through GetPreset, which narrows the match by the slide's layout name, layout id and a shape
 * tag. ApplyPreset(Shape, XmlElement) then hands each preset child element to its own Apply
 * method. Every COM object taken from PowerPoint is released explicitly once it has been used.
 */
using telteZo.Controls;
using telteZo.Core;
using telteZo.Helpers;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using Application = Microsoft.Office.Interop.PowerPoint.Application;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using ShapeRange = Microsoft.Office.Interop.PowerPoint.ShapeRange;
using TextFrame2 = Microsoft.Office.Interop.PowerPoint.TextFrame2;
using ColorFormat = Microsoft.Office.Interop.PowerPoint.ColorFormat;
using FillFormat = Microsoft.Office.Interop.PowerPoint.FillFormat;
using LineFormat = Microsoft.Office.Interop.PowerPoint.LineFormat;
using ShadowFormat = Microsoft.Office.Interop.PowerPoint.ShadowFormat;
using Adjustments = Microsoft.Office.Interop.PowerPoint.Adjustments;

namespace telteZo.Modules.FormatWizard
{
    public partial class FormatWizard : Module
    {
        /// <summary>
        /// Axis flags for ApplyDistance. HorizontalAndVertical combines both bits, so each HasFlag
        /// check there matches it and both axes are moved.
        /// </summary>
        [Flags]
        private enum ApplyDistanceType
        {
            None = 0,
            Horizontal = 1,
            Vertical = 2,
            HorizontalAndVertical = Horizontal | Vertical
        }
        /// <summary>
        /// Nine anchor points. The row part (Top, Middle, Bottom) picks the vertical rule and the
        /// column part (Left, Center, Right) picks the horizontal rule. None matches no case in
        /// either switch, so the shape is left where it is.
        /// </summary>
        private enum ApplyPositionType
        {
            None,
            TopLeft,
            TopCenter,
            TopRight,
            MiddleLeft,
            MiddleCenter,
            MiddleRight,
            BottomLeft,
            BottomCenter,
            BottomRight
        }
        /// <summary>
        /// Dimension flags for ApplySize. WidthAndHeight carries both bits, so both HasFlag checks
        /// pass and both dimensions are written.
        /// </summary>
        [Flags]
        private enum ApplySizeType
        {
            None = 0,
            Width = 1,
            Height = 2,
            WidthAndHeight = Width | Height
        }

        /// <summary>
        /// Left and top of each shape recorded by SavePositionAndSize, in selection order. It runs
        /// parallel to saveSizes, so index i in both lists describes the same recorded shape.
        /// </summary>
        private List<PointF> savePositions = new List<PointF>();
        /// <summary>
        /// Width and height of each recorded shape, at the same indexes as savePositions.
        /// ApplyDistance also uses its Count to decide how many gaps exist.
        /// </summary>
        private List<SizeF> saveSizes = new List<SizeF>();

        /// <summary>
        /// Key of the shape tag that GetFormatWizardTag reads. Its value narrows the preset lookup
        /// in GetPreset to presets with a matching tag attribute.
        /// </summary>
        public const string FORMATWIZARD_TAG = "rendavo_formatwizard_tag";
        /// <summary>
        /// Counter added to the ids of the buttons GetContent generates, so that no two generated
        /// button ids are alike. It is static, grows on every call and is never reset.
        /// </summary>
        private static int applyPresetId = 1000;
        /// <summary>
        /// Preset that the selection-change handler applies again after each selection change.
        /// While it is null, that handler does nothing.
        /// </summary>
        private static XmlElement advancedFormat = null;

        /// <summary>
        /// Per-user file that holds custom formats. GetMyFormatsXmlDoc creates it with an empty
        /// root element when it cannot be loaded.
        /// </summary>
        public static string MyFormatsXmlPath => Paths.User + "MyFormats.xml";
        /// <summary>
        /// Bare file name, resolved against a style folder by the FileHelpers load calls.
        /// </summary>
        public static string FormatWizardXml => "FormatWizard.xml";

        // RESETFOCUS
        public override void ResetFocus(string id, ref bool reset)
        {
            // For every command id this module asks that focus not be reset.
            reset = false;
        }

        // EXECUTE
        public override void Execute(string id, object sender, string tag)
        {
            // Maps each ribbon command id to its action. Ids that are not listed fall through
            // without any effect.
            switch (id)
            {
                // A tag may carry "presetId;label". Only the text before the first ';' is the
                // preset id; for example "Level1;First level" gives "Level1". GetLabel reads the
                // text after the ';'.
                case "ApplyPreset": ApplyPreset(tag.Split(';').First()); break;
                case "ShowFormatWizard": ShowFormatWizard(sender); break;
                case "AdvancedFormatPainter": AdvancedFormatPainter(); break;
                case "AddToMyFormats": AddToMyFormats(); break;
                case "ManageMyFormats": ManageMyFormats(); break;
                // The same menu builder is used with myFormatsOnly set to true, so only the My
                // Formats section is built.
                case "ApplyMyFormats": ShowFormatWizard(sender, true); break;
                case "SavePositionAndSize": SavePositionAndSize(); break;
                case "ApplyPositionTopLeft": ApplyPosition(ApplyPositionType.TopLeft); break;
                case "ApplyPositionTopCenter": ApplyPosition(ApplyPositionType.TopCenter); break;
                case "ApplyPositionTopRight": ApplyPosition(ApplyPositionType.TopRight); break;
                case "ApplyPositionMiddleLeft": ApplyPosition(ApplyPositionType.MiddleLeft); break;
                case "ApplyPositionMiddleCenter": ApplyPosition(ApplyPositionType.MiddleCenter); break;
                case "ApplyPositionMiddleRight": ApplyPosition(ApplyPositionType.MiddleRight); break;
                case "ApplyPositionBottomLeft": ApplyPosition(ApplyPositionType.BottomLeft); break;
                case "ApplyPositionBottomCenter": ApplyPosition(ApplyPositionType.BottomCenter); break;
                case "ApplyPositionBottomRight": ApplyPosition(ApplyPositionType.BottomRight); break;
                case "ApplySizeWidth": ApplySize(ApplySizeType.Width); break;
                case "ApplySizeHeight": ApplySize(ApplySizeType.Height); break;
                case "ApplySizeWidthAndHeight": ApplySize(ApplySizeType.WidthAndHeight); break;
                case "ApplyPositionAndSize":
                    // Position is applied only when ApplySize returned true, that is, when sizes
                    // were saved and shapes are selected. Because it runs after the resize, the
                    // saved top-left is the last value written to each shape.
                    if (ApplySize(ApplySizeType.WidthAndHeight))
                        ApplyPosition(ApplyPositionType.TopLeft);
                    break;
                case "ApplyDistanceHorizontal": ApplyDistance(ApplyDistanceType.Horizontal); break;
                case "ApplyDistanceVertical": ApplyDistance(ApplyDistanceType.Vertical); break;
                case "ApplyDistanceHorizontalAndVertical": ApplyDistance(ApplyDistanceType.HorizontalAndVertical); break;
            }
        }

        /// <summary>
        /// Records the bounds of the current selection for the later Apply commands. When the
        /// selection is inside a group, the group's child shapes are recorded rather than the group
        /// itself. If reading one shape fails, it adds no entry, so the entries after it move up
        /// one index.
        /// </summary>
        private void SavePositionAndSize()
        {
            // Returns before the lists are cleared, so without a shape selection the previously
            // saved bounds stay available.
            if (!PowerPointHelpers.HasShapeSelection(1, Int32.MaxValue))
                return;
            DocumentWindow pwin = null;
            Selection sel = null;
            ShapeRange shprng = null;
            // Both lists are cleared together so that they keep the same length and stay
            // index-aligned.
            savePositions.Clear();
            saveSizes.Clear();
            try
            {
                pwin = PowerPointHelpers.PptApp.ActiveWindow;
                sel = pwin.Selection;
                // ChildShapeRange is used when items inside a group are selected. The same choice
                // is made in every Apply method, so the saved and the targeted shapes come from
                // the same kind of range.
                shprng = (sel.HasChildShapeRange) ? sel.ChildShapeRange : sel.ShapeRange;
                foreach (Shape shp in shprng)
                {
                    try
                    {
                        // Bounds are read through RotatedShape, the same wrapper the Apply methods
                        // use to write them, so saving and applying use the same measure.
                        RotatedShape shpRot = new RotatedShape(shp);
                        savePositions.Add(new PointF(shpRot.Left, shpRot.Top));
                        saveSizes.Add(new SizeF(shpRot.Width, shpRot.Height));
                    }
                    catch { }
                    finally { Marshal.ReleaseComObject(shp); }
                }
            }
            catch { }
            finally
            {
                // Released in the reverse order of acquisition, whether or not the loop threw.
                if (shprng != null) Marshal.ReleaseComObject(shprng);
                if (sel != null) Marshal.ReleaseComObject(sel);
                if (pwin != null) Marshal.ReleaseComObject(pwin);
            }
        }

        /// <summary>
        /// Moves each selected shape so that the chosen anchor of its own box matches the same
        /// anchor of a saved box. It returns false only when nothing was saved or no shape is
        /// selected. Otherwise it returns true, even if single shapes failed, because those errors
        /// are swallowed.
        /// </summary>
        private bool ApplyPosition(ApplyPositionType type)
        {
            // This check comes before the selection check, so the user is told about the missing
            // saved data even when nothing is selected.
            if (savePositions.Count == 0)
            {
                UiHelpers.ShowInformation(ResourceManager.GetString("ApplyPositionOrSize_NotAvailable"));
                return false;
            }
            if (!PowerPointHelpers.HasShapeSelection(1, Int32.MaxValue))
                return false;
            DocumentWindow pwin = null;
            Selection sel = null;
            ShapeRange shprng = null;
            try
            {
                pwin = PowerPointHelpers.PptApp.ActiveWindow;
                sel = pwin.Selection;
                shprng = (sel.HasChildShapeRange) ? sel.ChildShapeRange : sel.ShapeRange;
                // With a single saved entry, every selected shape is aligned to that one box.
                // Otherwise shapes are paired by index and any surplus is ignored. For example, 3
                // saved and 5 selected moves only the first 3 shapes.
                int strng = (savePositions.Count == 1) ? shprng.Count : Math.Min(shprng.Count, savePositions.Count);
                // All moves run inside UnlockShapeHelpers.Unlock, which receives the whole range,
                // and the COM range is 1-based, so the loop runs from 1 to strng.
                UnlockShapeHelpers.Unlock(shprng, () =>
                {
                    for (int strngi = 1; strngi <= strng; strngi++)
                    {
                        // 1-based index into the saved lists: always 1 when only one box was
                        // saved, otherwise the same index as the shape.
                        int pi = (savePositions.Count == 1) ? 1 : strngi;
                        Shape shpe = null;
                        try
                        {
                            shpe = shprng[strngi];
                            RotatedShape shpRot = new RotatedShape(shpe);
                            switch (type)
                            {
                                case ApplyPositionType.TopLeft:
                                case ApplyPositionType.MiddleLeft:
                                case ApplyPositionType.BottomLeft:
                                    // Left edges match: the shape's Left takes the saved X.
                                    shpRot.Left = savePositions[pi - 1].X;
                                    break;
                                case ApplyPositionType.TopCenter:
                                case ApplyPositionType.MiddleCenter:
                                case ApplyPositionType.BottomCenter:
                                    // Horizontal centers match. For example, saved X 100, saved
                                    // width 200 and shape width 50 give Left = 100 + 100 - 25 =
                                    // 175.
                                    shpRot.Left = savePositions[pi - 1].X + saveSizes[pi - 1].Width / 2f - shpRot.Width / 2f;
                                    break;
                                case ApplyPositionType.TopRight:
                                case ApplyPositionType.MiddleRight:
                                case ApplyPositionType.BottomRight:
                                    // Right edges match. For example, saved X 100, saved width 200
                                    // and shape width 50 give Left = 250.
                                    shpRot.Left = savePositions[pi - 1].X + saveSizes[pi - 1].Width - shpRot.Width;
                                    break;
                            }
                            switch (type)
                            {
                                case ApplyPositionType.TopLeft:
                                case ApplyPositionType.TopCenter:
                                case ApplyPositionType.TopRight:
                                    // Top edges match: the shape's Top takes the saved Y.
                                    shpRot.Top = savePositions[pi - 1].Y;
                                    break;
                                case ApplyPositionType.MiddleLeft:
                                case ApplyPositionType.MiddleCenter:
                                case ApplyPositionType.MiddleRight:
                                    // Vertical centers match: saved Y plus half the saved height,
                                    // minus half the shape's current height.
                                    shpRot.Top = savePositions[pi - 1].Y + saveSizes[pi - 1].Height / 2f - shpRot.Height / 2f;
                                    break;
                                case ApplyPositionType.BottomLeft:
                                case ApplyPositionType.BottomCenter:
                                case ApplyPositionType.BottomRight:
                                    // Bottom edges match: saved Y plus the saved height, minus the
                                    // shape's height.
                                    shpRot.Top = savePositions[pi - 1].Y + saveSizes[pi - 1].Height - shpRot.Height;
                                    break;
                            }
                        }
                        catch { }
                        finally
                        {
                            if (shpe != null) Marshal.ReleaseComObject(shpe);
                        }
                    }
                });
            }
            catch { }
            finally
            {
                if (shprng != null) Marshal.ReleaseComObject(shprng);
                if (sel != null) Marshal.ReleaseComObject(sel);
                if (pwin != null) Marshal.ReleaseComObject(pwin);
            }
            // True means the command ran, not that every shape was changed.
            return true;
        }

        /// <summary>
        /// Copies saved widths, heights or both onto the selected shapes. It pairs shapes with
        /// saved entries in the same way as ApplyPosition and returns false on the same two
        /// conditions.
        /// </summary>
        private bool ApplySize(ApplySizeType type)
        {
            if (saveSizes.Count == 0)
            {
                UiHelpers.ShowInformation(ResourceManager.GetString("ApplyPositionOrSize_NotAvailable"));
                return false;
            }
            if (!PowerPointHelpers.HasShapeSelection(1, Int32.MaxValue))
                return false;
            DocumentWindow pwin = null;
            Selection sel = null;
            ShapeRange shprng = null;
            try
            {
                pwin = PowerPointHelpers.PptApp.ActiveWindow;
                sel = pwin.Selection;
                shprng = (sel.HasChildShapeRange) ? sel.ChildShapeRange : sel.ShapeRange;
                // One saved size is applied to every selected shape. Otherwise shapes get the size
                // at the same index, up to the shorter count.
                int strng = (saveSizes.Count == 1) ? shprng.Count : Math.Min(shprng.Count, saveSizes.Count);
                UnlockShapeHelpers.Unlock(shprng, () =>
                {
                    for (int strngi = 1; strngi <= strng; strngi++)
                    {
                        int si = (saveSizes.Count == 1) ? 1 : strngi;
                        Shape shpe = null;
                        try
                        {
                            shpe = shprng[strngi];
                            RotatedShape shpRot = new RotatedShape(shpe);
                            // The flags are checked separately, so WidthAndHeight writes width
                            // first and then height.
                            if (type.HasFlag(ApplySizeType.Width))
                                shpRot.Width = saveSizes[si - 1].Width;
                            if (type.HasFlag(ApplySizeType.Height))
                                shpRot.Height = saveSizes[si - 1].Height;
                        }
                        catch { }
                        finally
                        {
                            if (shpe != null) Marshal.ReleaseComObject(shpe);
                        }
                    }
                });
            }
            catch { }
            finally
            {
                if (shprng != null) Marshal.ReleaseComObject(shprng);
                if (sel != null) Marshal.ReleaseComObject(sel);
                if (pwin != null) Marshal.ReleaseComObject(pwin);
            }
            return true;
        }

        /// <summary>
        /// Rebuilds the saved gaps between consecutive shapes. A gap is measured from the right or
        /// bottom edge of one saved box to the left or top of the next, and then reapplied between
        /// neighbors in the current selection. At least two saved boxes and two selected shapes are
        /// needed.
        /// </summary>
        private bool ApplyDistance(ApplyDistanceType type)
        {
            if (saveSizes.Count < 2)
            {
                UiHelpers.ShowInformation(ResourceManager.GetString("ApplyDistance_NotAvailable"));
                return false;
            }
            // Each step needs a reference shape and a target shape, so fewer than two selected
            // shapes ends the command.
            if (!PowerPointHelpers.HasShapeSelection(2, Int32.MaxValue))
                return false;
            DocumentWindow pwin = null;
            Selection sel = null;
            ShapeRange shprng = null;
            try
            {
                pwin = PowerPointHelpers.PptApp.ActiveWindow;
                sel = pwin.Selection;
                shprng = (sel.HasChildShapeRange) ? sel.ChildShapeRange : sel.ShapeRange;
                // With exactly two saved boxes, their single gap is reused for every consecutive
                // pair, however many shapes are selected. With more saved boxes, gap k is applied
                // to pair k, up to the shorter of the two counts.
                int strng = (saveSizes.Count == 2) ? shprng.Count : Math.Min(shprng.Count, saveSizes.Count);
                UnlockShapeHelpers.Unlock(shprng, () =>
                {
                    // The loop starts at 2 because each shape is placed against the one before it.
                    // That earlier shape may already have been moved in the previous pass, so the
                    // changes cascade down the chain.
                    for (int strngi = 2; strngi <= strng; strngi++)
                    {
                        // Both indexes here are 0-based list indexes, unlike the 1-based COM
                        // indexes used for shprng.
                        int sirefi = (saveSizes.Count == 2) ? 0 : strngi - 2;
                        int sii = (saveSizes.Count == 2) ? 1 : strngi - 1;
                        // The gap is the next box's left minus the previous box's right edge, and
                        // it is negative where the boxes overlap. For example, saved A at X 10
                        // with width 40 and B at X 70 give distanceX = 20. A new reference at Left
                        // 100 with width 30 then puts the target at Left 150.
                        float distanceX = savePositions[sii].X - (savePositions[sirefi].X + saveSizes[sirefi].Width);
                        float distanceY = savePositions[sii].Y - (savePositions[sirefi].Y + saveSizes[sirefi].Height);
                        Shape shperef = null;
                        Shape shpe = null;
                        try
                        {
                            shperef = shprng[strngi - 1];
                            shpe = shprng[strngi];
                            RotatedShape shpRotRef = new RotatedShape(shperef);
                            RotatedShape shpRot = new RotatedShape(shpe);
                            // Each axis is applied only when its flag is set, so a horizontal-only
                            // call leaves Top unchanged.
                            if (type.HasFlag(ApplyDistanceType.Horizontal))
                                shpRot.Left = shpRotRef.Left + shpRotRef.Width + distanceX;
                            if (type.HasFlag(ApplyDistanceType.Vertical))
                                shpRot.Top = shpRotRef.Top + shpRotRef.Height + distanceY;
                        }
                        catch (Exception ex)
                        {
                            // Unlike the other per-shape loops, failures here are logged instead
                            // of ignored.
                            UiHelpers.LogError(ex);
                        }
                        finally
                        {
                            if (shpe != null) Marshal.ReleaseComObject(shpe);
                            if (shperef != null) Marshal.ReleaseComObject(shperef);
                        }
                    }
                });
                
            }
            catch { }
            finally
            {
                if (shprng != null) Marshal.ReleaseComObject(shprng);
                if (sel != null) Marshal.ReleaseComObject(sel);
                if (pwin != null) Marshal.ReleaseComObject(pwin);
            }
            return true;
        }

        // Format Wizard
        private void ShowFormatWizard(object sender, bool myFormatsOnly = false)
        {
            // Without a usable active window no menu is built.
            if (!PowerPointHelpers.HasActiveWindow(true, true))
                return;

            // When called from a task-pane drop button, its own menu is cleared and refilled.
            // Otherwise a new context menu is built and shown next to the mouse pointer.
            TaskPaneDropButton dropButton = sender as TaskPaneDropButton;
            ToolStripDropDown dropdown;
            if (dropButton == null)
            {
                dropdown = new ContextMenuStrip();
                dropdown.Renderer = new TaskPaneToolStripRenderer();
            }
            else
            {
                dropdown = dropButton.DropMenu;
                // The items are rebuilt on each call, so the menu reflects the current contents of
                // both XML files.
                dropdown.Items.Clear();
            }

            // Full menu order: advanced painter, separator, style presets, optional hint item,
            // separator, then the My Formats section. myFormatsOnly skips everything before the My
            // Formats section.
            if (!myFormatsOnly)
            {
                ToolStripMenuItem advanced = new ToolStripMenuItem();
                advanced.Text = ResourceManager.GetString("AdvancedFormatPainter_Label");
                advanced.Image = ResourceManager.GetObject("AdvancedFormatPainter_Image") as Image;
                advanced.Click += AdvancedFormatPainter_Click;
                dropdown.Items.Add(advanced);
                dropdown.Items.Add(new ToolStripSeparator());
                CreateFormatWizardMenu(dropdown, dropButton);
                // The hint entry appears only when the showCustomizationHints setting is true; it
                // defaults to false.
                if (Settings.Read<bool>("showCustomizationHints", false))
                {
                    ToolStripMenuItem customizationHint = new ToolStripMenuItem();
                    customizationHint.Text = ResourceManager.GetString("CustomizationHint_Text");
                    customizationHint.Image = ResourceManager.GetObject("CustomizationHint_Image") as Image;
                    customizationHint.Click += CustomizationHint_Click;
                    dropdown.Items.Add(customizationHint);
                }
                dropdown.Items.Add(new ToolStripSeparator());
            }

            ToolStripMenuItem addToMyFormats = new ToolStripMenuItem();
            addToMyFormats.Text = ResourceManager.GetString("AddToMyFormats_Label");
            addToMyFormats.Image = ResourceManager.GetObject("AddToMyFormats_Image") as Image;
            addToMyFormats.Click += AddToMyFormats_Click;
            dropdown.Items.Add(addToMyFormats);

            ToolStripMenuItem manageMyFormats = new ToolStripMenuItem();
            manageMyFormats.Text = ResourceManager.GetString("ManageMyFormats_Label");
            manageMyFormats.Image = ResourceManager.GetObject("ManageMyFormats_Image") as Image;
            manageMyFormats.Click += ManageMyFormats_Click;
            dropdown.Items.Add(manageMyFormats);

            // The item count is taken before the user's presets are added. A separator is then
            // inserted at that index only if presets were actually added, so it falls between the
            // manage item and the first preset.
            int itemCount = dropdown.Items.Count;
            CreateMyFormatsMenu(dropdown.Items, dropButton);
            if (dropdown.Items.Count > itemCount)
                dropdown.Items.Insert(itemCount, new ToolStripSeparator());

            if (dropButton != null)
            {
                dropButton.ShowDropdown();
            }
            else
            {
                // Shown just below and to the right of the pointer, with the offset scaled by
                // UiHelpers.Zoom.
                dropdown.Show(Cursor.Position.X + UiHelpers.Zoom(16), Cursor.Position.Y + UiHelpers.Zoom(16));
            }
        }

        // Advanced Format Painter
        private void AdvancedFormatPainter_Click(object sender, EventArgs e)
        {
            AdvancedFormatPainter();
        }
        private void AddToMyFormats_Click(object sender, EventArgs e)
        {
            AddToMyFormats();
        }
        /// <summary>
        /// Pressing Escape ends the advanced format painter mode; other keys are ignored.
        /// </summary>
        private void ShortcutManager_Keyboard(object sender, Shortcuts.KeyboardEventArgs e)
        {
            if (e.Key == Keys.Escape)
            {
                ExitAdvancedFormatPainter();
            }
        }
        /// <summary>
        /// Runs for every window selection change, but only acts while advancedFormat holds a
        /// preset. Exceptions are logged instead of thrown back into the PowerPoint event.
        /// </summary>
        private static void PptApp_WindowSelectionChange(Selection sel)
        {
            try
            {
                if (FormatWizard.advancedFormat != null)
                {
                    // A PowerPointHelpers call comes before the preset is applied to the newly
                    // selected shapes or text.
                    PowerPointHelpers.UndoFix();
                    // Uses the XmlElement overload without quick-customization colors, so the
                    // captured preset is applied as it is.
                    ApplyPreset(FormatWizard.advancedFormat);
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
        }
        /// <summary>
        /// Opens the add-format dialog for exactly one selected, non-group shape. A group gets an
        /// information message instead. With any other selection the command silently does nothing,
        /// and the COM objects are released only after the dialog closes.
        /// </summary>
        private void AddToMyFormats()
        {
            // A null document means the user file could neither be loaded nor created, so an error
            // is shown and nothing else happens.
            SafeXmlDocument xDoc = GetMyFormatsXmlDoc();
            if (xDoc == null)
            {
                UiHelpers.ShowError(ResourceManager.GetString("MyFormats_XmlNotCreated"));
                return;
            }

            if (PowerPointHelpers.HasShapeSelection(1, 1))
            {
                DocumentWindow pwin = PowerPointHelpers.PptApp.ActiveWindow;
                Selection sel = pwin.Selection;
                // The top-level ShapeRange is read rather than the child range, so a shape picked
                // inside a group reports the group and is refused.
                ShapeRange shprng = sel.ShapeRange;
                Shape shp = shprng[1];
                if (shp.Type == MsoShapeType.msoGroup)
                {
                    UiHelpers.ShowInformation(ResourceManager.GetString("AddToMyFormats_GroupSelected"));
                }
                else
                {
                    AddToMyFormatsForm form = new AddToMyFormatsForm(xDoc);
                    PowerPointHelpers.GlueFormToTaskPane(form);
                    // The dialog is modal. It works directly on xDoc and is disposed explicitly
                    // after it closes.
                    form.ShowDialog();
                    form.Dispose();
                }
                Marshal.ReleaseComObject(shp);
                Marshal.ReleaseComObject(shprng);
                Marshal.ReleaseComObject(sel);
                Marshal.ReleaseComObject(pwin);
            }
        }
        private void ManageMyFormats_Click(object sender, EventArgs e)
        {
            ManageMyFormats();
        }
        /// <summary>
        /// Opens the manage dialog on the user's format document, or shows an error when that
        /// document is unavailable.
        /// </summary>
        private void ManageMyFormats()
        {
            SafeXmlDocument xDoc = GetMyFormatsXmlDoc();
            if (xDoc == null)
            {
                UiHelpers.ShowError(ResourceManager.GetString("MyFormats_XmlNotCreated"));
                return;
            }
            // The using block disposes the modal dialog once it closes.
            using (ManageMyFormatsForm form = new ManageMyFormatsForm(xDoc))
            {
                PowerPointHelpers.GlueFormToTaskPane(form);
                form.ShowDialog();
            }
        }

        // Build FormatWizard Menu
        private void CreateFormatWizardMenu(ToolStripDropDown dropdown, TaskPaneDropButton dropButton)
        {
            // The style's own FormatWizard.xml drives this part of the menu. When it is missing, a
            // single item without a click handler tells the user that there is no content.
            SafeXmlDocument xDoc = FileHelpers.LoadXmlDocumentInCurrentStyle(FormatWizardXml);
            if (xDoc == null)
            {
                ToolStripMenuItem item = new ToolStripMenuItem();
                item.Text = ResourceManager.GetString("ApplyMyFormats_NoContent");
                dropdown.Items.Add(item);
                return;
            }
            IterateFormatWizardMenu(xDoc.DocumentElement, dropdown, dropButton);
        }
        /// <summary>
        /// Builds the menu recursively. At each level, all named groups become submenus first and
        /// presets follow, so groups always sit above presets whatever their order in the file. A
        /// group without a name in the current culture is skipped together with everything inside
        /// it.
        /// </summary>
        private void IterateFormatWizardMenu(XmlElement xElement, ToolStripDropDown dropdown, TaskPaneDropButton dropButton)
        {
            dropdown.ShowItemToolTips = true;
            foreach (XmlElement xGroup in xElement.SelectNodes("group"))
            {
                string groupName = xGroup.GetAttributeInCurrentCulture("name");
                if (!String.IsNullOrEmpty(groupName))
                {
                    ToolStripMenuItem item = new ToolStripMenuItem();
                    item.Text = groupName;
                    // Submenus open to the left in the task pane, which stops them from covering
                    // the pane. Without a drop button the default direction is kept.
                    item.DropDownDirection = (dropButton == null) ? ToolStripDropDownDirection.Default : ToolStripDropDownDirection.Left;
                    ((ToolStripDropDownMenu)item.DropDown).ShowImageMargin = false;
                    dropdown.Items.Add(item);
                    IterateFormatWizardMenu(xGroup, item.DropDown, dropButton);
                }
            }
            foreach (XmlElement xPreset in xElement.SelectNodes("preset"))
            {
                // Presets marked hidden="true" stay out of the menu. When the attribute is missing
                // or cannot be parsed, the preset is shown.
                if (!xPreset.GetAttribute("hidden").ParseBool(false))
                {
                    string presetName = xPreset.GetAttributeInCurrentCulture("name");
                    if (!String.IsNullOrEmpty(presetName))
                    {
                        ToolStripMenuItem item = new ToolStripMenuItem();
                        item.Text = presetName;
                        // Image
                        string id = xPreset.GetAttribute("id");
                        if (!string.IsNullOrWhiteSpace(id))
                        {
                            // A zoom-specific icon is tried first, then the plain one. For
                            // example, id Level1 at zoom 150 tries "Level1_150.png" and then
                            // "Level1.png". With neither file present the item has no image.
                            string iconPath = Path.Combine(Paths.Icons, string.Format("{0}_{1}.png", id, UiHelpers.ZoomPercent));
                            if (!File.Exists(iconPath))
                                iconPath = Path.Combine(Paths.Icons, string.Format("{0}.png", id));
                            if (File.Exists(iconPath))
                                item.Image = new Bitmap(iconPath);
                        }
                        // The preset element itself is stored in Tag, and FormatWizardPreset_Click
                        // reads it back when the item is clicked.
                        item.Tag = xPreset;
                        item.Click += FormatWizardPreset_Click;
                        dropdown.Items.Add(item);
                    }
                }
            }
        }

        // Build My Formats Menu
        private void CreateMyFormatsMenu(ToolStripItemCollection items, TaskPaneDropButton dropButton)
        {
            // A missing or uncreatable user file just leaves the menu without the My Formats
            // entries.
            SafeXmlDocument xDoc = GetMyFormatsXmlDoc();
            if (xDoc == null)
                return;

            // The union selector returns the root's direct group and preset children in document
            // order. Here, unlike the style menu, user groups and loose presets stay interleaved
            // as they appear in the file.
            foreach (XmlElement xNode in xDoc.DocumentElement.SelectNodes("group|preset"))
            {
                if (xNode.Name == "group")
                {
                    string groupName = xNode.GetAttributeInCurrentCulture("name");
                    if (!String.IsNullOrEmpty(groupName))
                    {
                        // Only presets that are direct children count. Groups nested inside a
                        // group are not shown, and a group without presets produces no submenu.
                        XmlNodeList xPresets = xNode.SelectNodes("./preset");
                        if (xPresets.Count > 0)
                        {
                            ToolStripMenuItem item = new ToolStripMenuItem();
                            item.Text = groupName;
                            item.DropDownDirection = (dropButton == null) ? ToolStripDropDownDirection.Default : ToolStripDropDownDirection.Left;
                            item.DropDown.ShowItemToolTips = true;
                            ((ToolStripDropDownMenu)item.DropDown).ShowImageMargin = false;
                            foreach (XmlElement xPreset in xPresets)
                            {
                                AddPresetToMyFormatsMenu(xPreset, item.DropDownItems);
                            }
                            items.Add(item);
                        }
                    }
                }
                else if (xNode.Name == "preset")
                {
                    AddPresetToMyFormatsMenu(xNode, items);
                }
            }
        }
        private void AddPresetToMyFormatsMenu(XmlElement xPreset, ToolStripItemCollection items)
        {
            string presetName = xPreset.GetAttributeInCurrentCulture("name");
            // A user preset needs both a name in the current culture and an id attribute to appear
            // in the menu.
            if (!String.IsNullOrEmpty(presetName) && xPreset.HasAttribute("id"))
            {
                ToolStripMenuItem item = new ToolStripMenuItem();
                item.Text = presetName;
                item.Tag = xPreset;
                item.Click += MyFormatsPreset_Click;
                items.Add(item);
            }
        }

        // Apply Preset
        private void FormatWizardPreset_Click(object sender, EventArgs e)
        {
            // Style presets are applied with qcw true, so the style's quick-customization color
            // replacements are applied to them. User presets, in the next handler, are applied
            // with their stored colors.
            if (!PowerPointHelpers.HasShapeOrTextSelection())
                return;
            ApplyPreset((sender as ToolStripMenuItem).Tag as XmlElement, true);
        }
        private void MyFormatsPreset_Click(object sender, EventArgs e)
        {
            if (!PowerPointHelpers.HasShapeOrTextSelection())
                return;
            ApplyPreset((sender as ToolStripMenuItem).Tag as XmlElement, false);
        }


        // HELPERS

        // XML
        public static SafeXmlDocument GetMyFormatsXmlDoc()
        {
            // When loading yields null, a document with an empty root element is written to the
            // user path. If that save fails, null is returned so that callers can report it.
            SafeXmlDocument xMyFormats = FileHelpers.LoadXmlDocument(FormatWizard.MyFormatsXmlPath);
            if (xMyFormats == null)
            {
                xMyFormats = new SafeXmlDocument();
                XmlElement xeMyFormats = xMyFormats.CreateElement("rendavo");
                xMyFormats.AppendChild(xeMyFormats);
                try { xMyFormats.Save(FormatWizard.MyFormatsXmlPath); }
                catch { return null; }
            }
            return xMyFormats;
        }

        /// <summary>
        /// XPath 1.0 string literals have no escape character, so the quote style is chosen from
        /// the value. A value that contains both quote kinds is split and rebuilt with concat. For
        /// example, a'b"c becomes concat('a', "'", 'b"c'), and null becomes ''.
        /// </summary>
        private static string XPathLiteral(string value)
        {
            if (value == null)
                value = "";
            if (!value.Contains("'"))
                return "'" + value + "'";
            if (!value.Contains("\""))
                return "\"" + value + "\"";
            return "concat('" + value.Replace("'", "', \"'\", '") + "')";
        }

        // Get Preset
        private static XmlElement GetPreset(Styles.Style style, string id, string layout, string layoutId, string tag, bool silent = false)
        {
            // A null style or a blank id returns null without a message, even when silent is
            // false.
            if (style == null || String.IsNullOrWhiteSpace(id))
                return null;
            SafeXmlDocument xDoc = FileHelpers.LoadXmlDocumentInStyle(style, FormatWizardXml);
            // A style without a readable FormatWizard.xml also returns null without a message.
            if (xDoc == null)
                return null;
            XmlElement xPreset = null;
            // Most specific first. With both layoutId and tag known, the order is: layoutId and
            // tag, then layoutId alone, then tag alone, then neither. At each step a matching
            // layout attribute is preferred over its absence. SelectSingleNode returns the first
            // match in document order.
            if (!String.IsNullOrWhiteSpace(layoutId) && !string.IsNullOrWhiteSpace(tag))
            {
                xPreset = (XmlElement)xDoc.SelectSingleNode("//preset[@id=" + XPathLiteral(id) + " and @layout=" + XPathLiteral(layout) + " and @layoutId=" + XPathLiteral(layoutId) + " and @tag=" + XPathLiteral(tag) + "]");
                if (xPreset == null)
                    xPreset = (XmlElement)xDoc.SelectSingleNode("//preset[@id=" + XPathLiteral(id) + " and not(@layout) and @layoutId=" + XPathLiteral(layoutId) + " and @tag=" + XPathLiteral(tag) + "]");
                if (xPreset == null)
                    xPreset = (XmlElement)xDoc.SelectSingleNode("//preset[@id=" + XPathLiteral(id) + " and @layout=" + XPathLiteral(layout) + " and @layoutId=" + XPathLiteral(layoutId) + " and not(@tag)]");
                if (xPreset == null)
                    xPreset = (XmlElement)xDoc.SelectSingleNode("//preset[@id=" + XPathLiteral(id) + " and not(@layout) and @layoutId=" + XPathLiteral(layoutId) + " and not(@tag)]");
                if (xPreset == null)
                    xPreset = (XmlElement)xDoc.SelectSingleNode("//preset[@id=" + XPathLiteral(id) + " and @layout=" + XPathLiteral(layout) + " and not(@layoutId) and @tag=" + XPathLiteral(tag) + "]");
                if (xPreset == null)
                    xPreset = (XmlElement)xDoc.SelectSingleNode("//preset[@id=" + XPathLiteral(id) + " and not(@layout) and not(@layoutId) and @tag=" + XPathLiteral(tag) + "]");
                if (xPreset == null)
                    xPreset = (XmlElement)xDoc.SelectSingleNode("//preset[@id=" + XPathLiteral(id) + " and @layout=" + XPathLiteral(layout) + " and not(@layoutId) and not(@tag)]");
                if (xPreset == null)
                    xPreset = (XmlElement)xDoc.SelectSingleNode("//preset[@id=" + XPathLiteral(id) + " and not(@layout) and not(@layoutId) and not(@tag)]");
            }
            else if (!String.IsNullOrWhiteSpace(layoutId))
            {
                // Only the layout id is known, so presets carrying a tag attribute are excluded
                // from these four tries.
                xPreset = (XmlElement)xDoc.SelectSingleNode("//preset[@id=" + XPathLiteral(id) + " and @layout=" + XPathLiteral(layout) + " and @layoutId=" + XPathLiteral(layoutId) + " and not(@tag)]");
                if (xPreset == null)
                    xPreset = (XmlElement)xDoc.SelectSingleNode("//preset[@id=" + XPathLiteral(id) + " and not(@layout) and @layoutId=" + XPathLiteral(layoutId) + " and not(@tag)]");
                if (xPreset == null)
                    xPreset = (XmlElement)xDoc.SelectSingleNode("//preset[@id=" + XPathLiteral(id) + " and @layout=" + XPathLiteral(layout) + " and not(@layoutId) and not(@tag)]");
                if (xPreset == null)
                    xPreset = (XmlElement)xDoc.SelectSingleNode("//preset[@id=" + XPathLiteral(id) + " and not(@layout) and not(@layoutId) and not(@tag)]");
            }
            else if (!String.IsNullOrWhiteSpace(tag))
            {
                // Only the tag is known, so presets carrying a layoutId attribute are excluded
                // from these four tries.
                xPreset = (XmlElement)xDoc.SelectSingleNode("//preset[@id=" + XPathLiteral(id) + " and @layout=" + XPathLiteral(layout) + " and not(@layoutId) and @tag=" + XPathLiteral(tag) + "]");
                if (xPreset == null)
                    xPreset = (XmlElement)xDoc.SelectSingleNode("//preset[@id=" + XPathLiteral(id) + " and not(@layout) and not(@layoutId) and @tag=" + XPathLiteral(tag) + "]");
                if (xPreset == null)
                    xPreset = (XmlElement)xDoc.SelectSingleNode("//preset[@id=" + XPathLiteral(id) + " and @layout=" + XPathLiteral(layout) + " and not(@layoutId) and not(@tag)]");
                if (xPreset == null)
                    xPreset = (XmlElement)xDoc.SelectSingleNode("//preset[@id=" + XPathLiteral(id) + " and not(@layout) and not(@layoutId) and not(@tag)]");
            }
            // These general fallbacks run in every branch. They no longer check layoutId or tag,
            // so a preset written for another layout id or tag can be chosen here.
            if (xPreset == null)
                xPreset = (XmlElement)xDoc.SelectSingleNode("//preset[@id=" + XPathLiteral(id) + " and @layout=" + XPathLiteral(layout) + "]");
            if (xPreset == null)
                xPreset = (XmlElement)xDoc.SelectSingleNode("//preset[@id=" + XPathLiteral(id) + " and not(@layout)]");
            // Last resort: the first preset with this id, whatever its other attributes are.
            if (xPreset == null)
                xPreset = (XmlElement)xDoc.SelectSingleNode("//preset[@id=" + XPathLiteral(id) + "]");
            // Silent callers, such as the per-shape loop in ApplyPreset, count the failures and
            // report them in one message instead.
            if (xPreset == null && !silent)
                UiHelpers.ShowInformation(telteZo.Resources.Modules.FormatWizard.FormatWizard.PresetNotSupportedInCurrentStyle_Error, FormLocation.NearCursor);
            return xPreset;
        }
        /// <summary>
        /// Rewrites color attributes in place according to the style's search and replace color
        /// lists. The selectors begin with //, which XPath resolves from the document root, so
        /// color attributes anywhere in the preset's owner document are rewritten, not only those
        /// under xPreset. Nothing happens when the style's QCW flag is off.
        /// </summary>
        public static void ApplyQuickCustomizationColorsToPreset(XmlElement xPreset, Styles.Style style = null)
        {
            if (xPreset == null)
                return;
            // Without an explicit style, the style from StyleManager.GetStyle(false) is used.
            if (style == null)
                style = Styles.StyleManager.GetStyle(false);
            if (style == null || !style.QCW)
                return;
            List<string> qcwSearchColors = style.SearchColors;
            List<string> qcwReplaceColors = style.ReplaceColors;
            // When every replacement entry is "0", no colors are rewritten.
            if (qcwReplaceColors.Any(r => r != "0"))
            {
                ColorHelpers.SanitizeColorReplacement(qcwSearchColors, qcwReplaceColors);
                foreach (XmlAttribute xAttribute in xPreset.SelectNodes("//@color|//@foreColor|//@backColor"))
                {
                    string attributeValue = xAttribute.Value;
                    // A value is either a plain color or "color:suffix". Only the color part is
                    // compared and replaced, and the suffix is kept. For example, "3:50" with
                    // search "3" and replace "5" becomes "5:50".
                    string[] vals = attributeValue.Split(':');
                    // Search and replace entries are paired by index up to the shorter list.
                    for (int i = 0; i < qcwSearchColors.Count && i < qcwReplaceColors.Count; i++)
                    {
                        if (vals.Length == 1 && attributeValue == qcwSearchColors[i])
                            xAttribute.Value = qcwReplaceColors[i].ToString();
                        else if (vals.Length == 2 && vals[0] == qcwSearchColors[i])
                            xAttribute.Value = qcwReplaceColors[i] + ":" + vals[1];
                    }
                }
            }
        }

        public static void ApplyPreset(string id)
        {
            // Lookup by id happens later, per shape or from the text's shape, with
            // quick-customization colors enabled.
            ApplyPreset(null, true, id);
        }
        /// <summary>
        /// Main entry point. A shape selection, or a preset whose selectionMode is 4, goes through
        /// the shape path. A text selection goes through the text path. Any other selection type is
        /// ignored. When id is given, xPreset is replaced by a lookup for each target.
        /// </summary>
        public static void ApplyPreset(XmlElement xPreset, bool qcw = false, string id = null)
        {
            DocumentWindow pwin = PowerPointHelpers.PptApp.ActiveWindow;
            Selection sel = pwin.Selection;
            // Only an explicit selectionMode of 4 counts; a missing or unparsable attribute gives
            // -1.
            bool isOutsideSelection = xPreset == null ? false : xPreset.GetAttribute("selectionMode").ParseInt(-1) == 4;
            if (sel.Type == PpSelectionType.ppSelectionShapes || isOutsideSelection)
            {
                ShapeRange shprng = (sel.HasChildShapeRange) ? sel.ChildShapeRange : sel.ShapeRange;
                // The xPreset being applied decides whether shapes are unlocked first; a preset
                // looked up by id per shape is not known yet, so the shapes are unlocked then.
                // Unlocking is needed only when size, position or geometry may change.
                if (id != null || PresetPosition(xPreset))
                {
                    UnlockShapeHelpers.Unlock(shprng, () =>
                    {
                        ApplyPreset(xPreset, shprng, qcw, id);
                    });
                }
                else
                {
                    ApplyPreset(xPreset, shprng, qcw, id);
                }
                // The range is released after all shapes are handled, inside or outside Unlock.
                Marshal.ReleaseComObject(shprng);
            }
            else if (sel.Type == PpSelectionType.ppSelectionText)
            {
                TextRange2 tr = sel.TextRange2;
                if (tr != null)
                {
                    // For text, the preset is looked up once, from the first shape of the
                    // selection.
                    if (id != null)
                        xPreset = GetPreset(sel, tr, id);
                    if (xPreset != null)
                    {
                        if (qcw)
                            ApplyQuickCustomizationColorsToPreset(xPreset);
                        ApplyPreset(sel, tr, xPreset);
                    }
                    Marshal.ReleaseComObject(tr);
                }
            }
            Marshal.ReleaseComObject(sel);
            Marshal.ReleaseComObject(pwin);
        }
        /// <summary>
        /// Applies one preset to each shape in the range. With an id, each shape gets its own
        /// silent lookup based on its layout name and tag, and failures are counted. The single
        /// message says whether no shape or only some shapes could be formatted.
        /// </summary>
        private static void ApplyPreset(XmlElement xPreset, ShapeRange shprng, bool qcw = false, string id = null)
        {
            int errorCounter = 0;
            foreach (Shape shp in shprng)
            {
                if (id != null)
                {
                    // xPreset is reassigned on every pass, so a failed lookup leaves it null and
                    // only that shape is skipped.
                    xPreset = GetPreset(shp, id, true);
                    if (xPreset == null)
                        errorCounter++;
                }
                if (xPreset != null)
                {
                    if (qcw)
                        ApplyQuickCustomizationColorsToPreset(xPreset);
                    ApplyPreset(shp, xPreset);
                }
                Marshal.ReleaseComObject(shp);
            }
            if (errorCounter > 0)
            {
                // When the failures equal the range's Count, no shape was formatted; otherwise the
                // selection was formatted only in part.
                if (shprng.Count == errorCounter)
                    UiHelpers.ShowInformation(telteZo.Resources.Modules.FormatWizard.FormatWizard.PresetNotSupportedInCurrentStyle_Error, FormLocation.NearCursor);
                else
                    UiHelpers.ShowInformation(telteZo.Resources.Modules.FormatWizard.FormatWizard.PresetNotAppliedToFullSelection_Error, FormLocation.NearCursor);
            }
        }
        /// <summary>
        /// Looks up a preset for a text selection from the first shape's layout name and format
        /// tag. If reading that shape fails, both stay empty, and the lookup falls through to the
        /// layout-id-only or generic branches.
        /// </summary>
        private static XmlElement GetPreset(Selection sel, TextRange2 tr, string id)
        {
            ShapeRange sr = null;
            Shape shp = null;
            string layout = "";
            string tag = "";
            try
            {
                sr = sel.ShapeRange;
                shp = sr[1];
                layout = PowerPointHelpers.GetCustomLayoutName(shp);
                tag = GetFormatWizardTag(shp);
            }
            catch { }
            finally
            {
                if (shp != null)
                    Marshal.ReleaseComObject(shp);
                if (sr != null)
                    Marshal.ReleaseComObject(sr);
            }
            // The style and layout id come from StyleManager, not from the shape.
            Styles.Style style = Styles.StyleManager.GetOrSelectStyle();
            string layoutId = Styles.StyleManager.GetLayoutId(false);
            return GetPreset(style, id, layout, layoutId, tag);
        }
        /// <summary>
        /// Chooses what a text preset is applied to. A non-empty text range is formatted as it is.
        /// For a bare caret, selectionMode decides: 0 or 1 apply nothing, 3 formats the whole text
        /// frame, 4 formats the containing shapes, and any other value, including a missing one
        /// (2), formats the paragraph at the caret.
        /// </summary>
        private static void ApplyPreset(Selection sel, TextRange2 tr, XmlElement xPreset)
        {
            if (sel == null || tr == null || xPreset == null)
                return;

            if (tr.Length == 0)
            {
                // A missing or unparsable selectionMode counts as 2, which means paragraph mode.
                int xInsertionMode = xPreset.GetAttribute("selectionMode").ParseInt(2);
                if (xInsertionMode == 0 || xInsertionMode == 1)
                {
                    // #whole
                }
                else if (xInsertionMode == 3)
                {
                    // #wholetextframe
                    TextRange2 wholeTextFrame = PowerPointHelpers.GetSelectedTextRange2(sel);
                    // If the helper finds no text frame range, the method simply ends with nothing
                    // applied.
                    if (wholeTextFrame != null)
                    {
                        ApplyTextFormat(wholeTextFrame, xPreset);
                        Marshal.ReleaseComObject(wholeTextFrame);
                        return;
                    }
                }
                else if (xInsertionMode == 4)
                {
                    // #outsideselection
                    ShapeRange sr = sel.HasChildShapeRange ? sel.ChildShapeRange : sel.ShapeRange;
                    // HasChildShapeRange is passed as isGroupItem, so a shape picked inside a
                    // group gets item formatting only, without shadow, reflection or position.
                    UnlockShapeHelpers.Unlock(sr, () =>
                    {
                        foreach (Shape shp in sr)
                        {
                            ApplyPreset(shp, xPreset, sel.HasChildShapeRange);
                            Marshal.ReleaseComObject(shp);
                        }
                    });
                    Marshal.ReleaseComObject(sr);
                    return;
                }
                else
                {
                    // #paragraph
                    TextRange2 paragraph = PowerPointHelpers.GetParagraphAtCursor(sel, tr);
                    // If the helper finds no paragraph at the caret, nothing is applied.
                    if (paragraph != null)
                    {
                        ApplyTextFormat(paragraph, xPreset);
                        Marshal.ReleaseComObject(paragraph);
                        return;
                    }
                }
            }
            else
            {
                // #whole
                ApplyTextFormat(tr, xPreset);
            }
        }
        /// <summary>
        /// Reports whether applying the preset can change size, position, rotation, flip or
        /// geometry, which is the case where the shapes are unlocked first. Only the listed
        /// position attributes count; lockAspectRatio and fitSize are not among them.
        /// </summary>
        private static bool PresetPosition(XmlElement xPreset)
        {
            if (xPreset != null)
            {
                XmlElement xPosition = (XmlElement)xPreset.SelectSingleNode("position");
                if (xPosition != null)
                {
                    if (
                        xPosition.HasAttribute("width") ||
                        xPosition.HasAttribute("height") ||
                        xPosition.HasAttribute("left") ||
                        xPosition.HasAttribute("right") ||
                        xPosition.HasAttribute("top") ||
                        xPosition.HasAttribute("bottom") ||
                        xPosition.HasAttribute("center") ||
                        xPosition.HasAttribute("middle") ||
                        xPosition.HasAttribute("autoshape") ||
                        xPosition.HasAttribute("adjustments") ||
                        xPosition.HasAttribute("rotation") ||
                        xPosition.HasAttribute("horizontalFlip") ||
                        xPosition.HasAttribute("verticalFlip")
                        )
                        return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Returns the value stored under FORMATWIZARD_TAG on the shape. Any exception while
        /// reading the tags gives an empty string, and the Tags object is released either way.
        /// </summary>
        public static string GetFormatWizardTag(Shape shp)
        {
            Tags tags = null;
            try
            {
                tags = shp.Tags;
                return tags[FORMATWIZARD_TAG];
            }
            catch { return ""; }
            finally
            {
                if (tags != null)
                    Marshal.ReleaseComObject(tags);
            }
        }
        /// <summary>
        /// Looks up a preset for one shape using the current style and layout id together with the
        /// shape's own layout name and tag.
        /// </summary>
        public static XmlElement GetPreset(Shape shp, string id, bool silent = false)
        {
            Styles.Style style = Styles.StyleManager.GetOrSelectStyle();
            string layoutId = Styles.StyleManager.GetLayoutId(false);
            string layout = PowerPointHelpers.GetCustomLayoutName(shp);
            string tag = GetFormatWizardTag(shp);
            return GetPreset(style, id, layout, layoutId, tag, silent);
        }
        /// <summary>
        /// Applies a preset from a style chosen by id rather than the current one. The layout id is
        /// taken from that style for the given slide. It returns false when the style is unknown or
        /// no preset matches, and it applies neither color replacement nor unlocking.
        /// </summary>
        public static bool ApplyPreset(Slide sld, Shape shp, string id, string styleId, bool silent = false)
        {
            if (!Styles.StyleManager.Styles.ContainsKey(styleId))
                return false;
            Styles.Style style = Styles.StyleManager.Styles[styleId];
            string layout = PowerPointHelpers.GetCustomLayoutName(shp);
            string layoutId = style.GetLayoutId(sld);
            string tag = GetFormatWizardTag(shp);
            XmlElement xPreset = GetPreset(style, id, layout, layoutId, tag, silent);
            if (xPreset == null)
                return false;
            ApplyPreset(shp, xPreset);
            return true;
        }
        /// <summary>
        /// A top-level group takes only shadow, reflection and position itself, while its items
        /// take text frame, text, fill, line and geometry. A plain shape takes everything. A group
        /// item skips shadow, reflection and position. Position is written before ApplyShape, so
        /// autoshape and adjustments are set after sizing.
        /// </summary>
        public static void ApplyPreset(Shape shp, XmlElement xPreset, bool isGroupItem = false)
        {
            // With isGroupItem set, a group met as an item is not expanded again and gets the item
            // treatment.
            bool isGroup = shp.Type == MsoShapeType.msoGroup && !isGroupItem;
            if (isGroup)
            {
                // Preset to group items
                foreach (Shape gi in PowerPointHelpers.GetGroupItems(shp))
                {
                    ApplyPreset(gi, xPreset, true);
                    Marshal.ReleaseComObject(gi);
                }
            }

            // Missing child elements give null, and the Apply methods that receive them skip null.
            // Text format reads its own children from xPreset.
            XmlElement xPosition = (XmlElement)xPreset.SelectSingleNode("position");
            XmlElement xTextframe = (XmlElement)xPreset.SelectSingleNode("textframe");
            XmlElement xFill = (XmlElement)xPreset.SelectSingleNode("fill");
            XmlElement xLine = (XmlElement)xPreset.SelectSingleNode("line");
            XmlElement xShadow = (XmlElement)xPreset.SelectSingleNode("shadow");
            XmlElement xReflection = (XmlElement)xPreset.SelectSingleNode("reflection");

            if (!isGroup)
            {
                ApplyTextframe(shp, xTextframe);
                ApplyTextFormat(shp, xPreset);
                ApplyFill(shp, xFill);
                ApplyLine(shp, xLine);
            }
            if (!isGroupItem)
            {
                ApplyShadow(shp, xShadow);
                ApplyReflection(shp, xReflection);
                ApplyPosition(shp, xPosition);
            }
            if (!isGroup)
                ApplyShape(shp, xPosition);
        }
        /// <summary>
        /// Writes text frame properties. Each property is written only when it differs from the
        /// current value, and the same compare-before-write pattern runs through every Apply method
        /// in this file. Integer attributes are cast straight to the Office enums.
        /// </summary>
        private static void ApplyTextframe(Shape shp, XmlElement xTextframe)
        {
            // Shapes without a text frame are skipped before TextFrame2 is accessed.
            if (shp.HasTextFrame == MsoTriState.msoFalse)
                return;
            TextFrame2 tf = shp.TextFrame2;
            if (xTextframe != null)
            {
                if (xTextframe.HasAttribute("autoSize"))
                {
                    MsoAutoSize autoSize = (MsoAutoSize)xTextframe.GetAttribute("autoSize").ParseInt();
                    if (tf.AutoSize != autoSize)
                        tf.AutoSize = autoSize;
                }
                if (xTextframe.HasAttribute("horizontalAnchor"))
                {
                    MsoHorizontalAnchor horizontalAnchor = (MsoHorizontalAnchor)xTextframe.GetAttribute("horizontalAnchor").ParseInt();
                    if (tf.HorizontalAnchor != horizontalAnchor)
                        tf.HorizontalAnchor = horizontalAnchor;
                }
                if (xTextframe.HasAttribute("marginBottom"))
                {
                    float marginBottom = xTextframe.GetAttribute("marginBottom").ParseFloat();
                    if (tf.MarginBottom != marginBottom)
                        tf.MarginBottom = marginBottom;
                }
                if (xTextframe.HasAttribute("marginLeft"))
                {
                    float marginLeft = xTextframe.GetAttribute("marginLeft").ParseFloat();
                    if (tf.MarginLeft != marginLeft)
                        tf.MarginLeft = marginLeft;
                }
                if (xTextframe.HasAttribute("marginRight"))
                {
                    float marginRight = xTextframe.GetAttribute("marginRight").ParseFloat();
                    if (tf.MarginRight != marginRight)
                        tf.MarginRight = marginRight;
                }
                if (xTextframe.HasAttribute("marginTop"))
                {
                    float marginTop = xTextframe.GetAttribute("marginTop").ParseFloat();
                    if (tf.MarginTop != marginTop)
                        tf.MarginTop = marginTop;
                }
                if (xTextframe.HasAttribute("orientation"))
                {
                    MsoTextOrientation orientation = (MsoTextOrientation)xTextframe.GetAttribute("orientation").ParseInt();
                    if (tf.Orientation != orientation)
                        tf.Orientation = orientation;
                }
                if (xTextframe.HasAttribute("verticalAnchor"))
                {
                    MsoVerticalAnchor verticalAnchor = (MsoVerticalAnchor)xTextframe.GetAttribute("verticalAnchor").ParseInt();
                    if (tf.VerticalAnchor != verticalAnchor)
                        tf.VerticalAnchor = verticalAnchor;
                }
                if (xTextframe.HasAttribute("wordWrap"))
                {
                    MsoTriState wordWrap = xTextframe.GetAttribute("wordWrap").ParseMsoTriState();
                    if (tf.WordWrap != wordWrap)
                        tf.WordWrap = wordWrap;
                }
            }
            Marshal.ReleaseComObject(tf);
        }
        /// <summary>
        /// Formats a shape's text: the whole text of a text frame, or for a table either the
        /// selected cells or, when no cell is selected, every cell. Other shapes are left
        /// unchanged.
        /// </summary>
        private static void ApplyTextFormat(Shape shp, XmlElement xPreset)
        {
            if (shp.HasTextFrame == MsoTriState.msoTrue)
            {
                TextFrame2 tf = shp.TextFrame2;
                TextRange2 tr = tf.TextRange;
                ApplyTextFormat(tr, xPreset);
                Marshal.ReleaseComObject(tr);
                Marshal.ReleaseComObject(tf);
            }
            else if (shp.HasTable == MsoTriState.msoTrue)
            {
                Table tbl = shp.Table;
                Rows rws = tbl.Rows;
                Columns cls = tbl.Columns;
                // First pass: it stops at the first selected cell, since one is enough to restrict
                // formatting to the selected cells.
                bool isCellRange = false;
                for (int r = 1; r <= rws.Count; r++)
                {
                    for (int c = 1; c <= cls.Count; c++)
                    {
                        Cell cel = tbl.Cell(r, c);
                        if (cel.Selected)
                            isCellRange = true;
                        Marshal.ReleaseComObject(cel);
                        if (isCellRange) break;
                    }
                    if (isCellRange) break;
                }
                for (int r = 1; r <= rws.Count; r++)
                {
                    for (int c = 1; c <= cls.Count; c++)
                    {
                        Cell cel = tbl.Cell(r, c);
                        // Second pass: every cell when none is selected, otherwise only the
                        // selected cells.
                        if (!isCellRange || cel.Selected)
                        {
                            Shape tblShp = cel.Shape;
                            TextFrame2 tf = tblShp.TextFrame2;
                            TextRange2 tr = tf.TextRange;
                            ApplyTextFormat(tr, xPreset);
                            Marshal.ReleaseComObject(tr);
                            Marshal.ReleaseComObject(tf);
                            Marshal.ReleaseComObject(tblShp);
                        }
                        Marshal.ReleaseComObject(cel);
                    }
                }
                Marshal.ReleaseComObject(cls);
                Marshal.ReleaseComObject(rws);
                Marshal.ReleaseComObject(tbl);
            }
        }
        /// <summary>
        /// Applies the font, paragraph and bullet settings of a preset to a text range. A levels
        /// element hands everything to FormatLevels and returns, so bulletformat is then not used.
        /// Otherwise the paragraph format is applied before the font.
        /// </summary>
        public static void ApplyTextFormat(TextRange2 tr, XmlElement xPreset)
        {
            XmlElement xFont = (XmlElement)xPreset.SelectSingleNode("font");
            XmlElement xFormat = (XmlElement)xPreset.SelectSingleNode("paragraphformat");
            XmlElement xBulletFormat = (XmlElement)xPreset.SelectSingleNode("bulletformat");
            XmlElement xLevels = (XmlElement)xPreset.SelectSingleNode("levels");
            if (xLevels != null)
            {
                XmlElement xBullet = (XmlElement)xPreset.SelectSingleNode("bullet");
                FormatHelpers.FormatLevels(tr, xLevels, xFont, xFormat, xBullet);
                return;
            }
            else
            {
                if (xFormat != null)
                {
                    ParagraphFormat2 pf = tr.ParagraphFormat;
                    FormatHelpers.FormatParagraph(pf, xFormat);
                    Marshal.ReleaseComObject(pf);
                }
                if (xFont != null)
                {
                    Font2 f = tr.Font;
                    FormatHelpers.FormatFont(f, xFont);
                    Marshal.ReleaseComObject(f);
                }
            }
            // Called even when there is no bulletformat element, in which case it receives null.
            FormatHelpers.FormatBullets(tr, xBulletFormat);
        }
        /// <summary>
        /// Sets size and position from the position element. The order matters: lockAspectRatio,
        /// then fitSize, width and height, and only then the edges, which use the new size. Later
        /// edge attributes override earlier ones, so right wins over left and center wins over
        /// both. For example, right 500 with width 100 gives Left 400.
        /// </summary>
        private static void ApplyPosition(Shape shp, XmlElement xPosition)
        {
            if (xPosition != null)
            {
                if (xPosition.HasAttribute("lockAspectRatio"))
                {
                    MsoTriState lockAspectRatio = xPosition.GetAttribute("lockAspectRatio").ParseMsoTriState();
                    if (shp.LockAspectRatio != lockAspectRatio)
                        shp.LockAspectRatio = lockAspectRatio;
                }
                if (xPosition.HasAttribute("fitSize"))
                {
                    // fitSize is "width;height", and any other number of parts is ignored.
                    string[] sizeAtoms = xPosition.GetAttribute("fitSize").Split(';').ToArray();
                    if (sizeAtoms.Length == 2)
                    {
                        float shapeWidth = sizeAtoms[0].ParseFloat();
                        float shapeHeight = sizeAtoms[1].ParseFloat();
                        float shapeRatio = shp.Width / shp.Height;
                        float presetRatio = shapeWidth / shapeHeight;
                        // The shape's ratio decides which dimension is written first. For example,
                        // a 200 by 100 shape (ratio 2) fitted to "100;100" (ratio 1) has height
                        // set first and then width.
                        if (shapeRatio > presetRatio)
                        {
                            if (shp.Height != shapeHeight)
                                shp.Height = shapeHeight;
                            if (shp.Width != shapeWidth)
                                shp.Width = shapeWidth;
                        }
                        else
                        {
                            if (shp.Width != shapeWidth)
                                shp.Width = shapeWidth;
                            if (shp.Height != shapeHeight)
                                shp.Height = shapeHeight;
                        }
                    }
                }
                if (xPosition.HasAttribute("width"))
                {
                    // Width and the edges below accept arithmetic with drawing-area variables,
                    // handled by Evaluate.
                    float width = Evaluate(xPosition.GetAttribute("width"));
                    if (shp.Width != width)
                        shp.Width = width;
                }
                if (xPosition.HasAttribute("height"))
                {
                    float height = Evaluate(xPosition.GetAttribute("height"));
                    if (shp.Height != height)
                        shp.Height = height;
                }
                if (xPosition.HasAttribute("left"))
                {
                    float left = Evaluate(xPosition.GetAttribute("left"));
                    if (shp.Left != left)
                        shp.Left = left;
                }
                if (xPosition.HasAttribute("right"))
                {
                    float left = Evaluate(xPosition.GetAttribute("right")) - shp.Width;
                    if (shp.Left != left)
                        shp.Left = left;
                }
                if (xPosition.HasAttribute("top"))
                {
                    float top = Evaluate(xPosition.GetAttribute("top"));
                    if (shp.Top != top)
                        shp.Top = top;
                }
                if (xPosition.HasAttribute("bottom"))
                {
                    float top = Evaluate(xPosition.GetAttribute("bottom")) - shp.Height;
                    if (shp.Top != top)
                        shp.Top = top;
                }
                if (xPosition.HasAttribute("center"))
                {
                    float left = Evaluate(xPosition.GetAttribute("center")) - shp.Width / 2;
                    if (shp.Left != left)
                        shp.Left = left;
                }
                if (xPosition.HasAttribute("middle"))
                {
                    float top = Evaluate(xPosition.GetAttribute("middle")) - shp.Height / 2;
                    if (shp.Top != top)
                        shp.Top = top;
                }
                // Rotation and each flip have their own try blocks, so a shape that rejects one
                // does not stop the others.
                try
                {
                    if (xPosition.HasAttribute("rotation"))
                    {
                        float rotation = xPosition.GetAttribute("rotation").ParseFloat();
                        if (shp.Rotation != rotation)
                            shp.Rotation = rotation;
                    }
                }
                catch { }
                try
                {
                    // GetAttribute returns "" for a missing attribute, so only an explicit "1" or
                    // "0" acts. Flip toggles the state, so the current state is checked first to
                    // end in the requested one.
                    string xHorizontalFlip = xPosition.GetAttribute("horizontalFlip").Trim();
                    if (xHorizontalFlip == "1")
                    {
                        if (shp.HorizontalFlip == MsoTriState.msoFalse)
                            shp.Flip(MsoFlipCmd.msoFlipHorizontal);
                    }
                    else if (xHorizontalFlip == "0")
                    {
                        if (shp.HorizontalFlip == MsoTriState.msoTrue)
                            shp.Flip(MsoFlipCmd.msoFlipHorizontal);
                    }
                }
                catch { }
                try
                {
                    string xVerticalFlip = xPosition.GetAttribute("verticalFlip").Trim();
                    if (xVerticalFlip == "1")
                    {
                        if (shp.VerticalFlip == MsoTriState.msoFalse)
                            shp.Flip(MsoFlipCmd.msoFlipVertical);
                    }
                    else if (xVerticalFlip == "0")
                    {
                        if (shp.VerticalFlip == MsoTriState.msoTrue)
                            shp.Flip(MsoFlipCmd.msoFlipVertical);
                    }
                }
                catch { }
            }
        }
        /// <summary>
        /// Turns an attribute into points. The drawing-area variable names are replaced with the
        /// current style's values, and DataTable.Compute evaluates the arithmetic. For example,
        /// "drawingAreaLeft + drawingAreaWidth / 2" with Left 30 and Width 900 gives 480. An empty
        /// string gives 0, and only EvaluateException is caught (logged, result 0).
        /// </summary>
        private static float Evaluate(string expression)
        {
            if (expression == "")
                return 0;
            Styles.Style style = Styles.StyleManager.GetStyle(false);
            if (style != null && style.DrawingArea != null)
            {
                Styles.DrawingArea drawingArea = style.DrawingArea;
                ParseVariable(ref expression, "drawingAreaLeft", drawingArea.Left);
                ParseVariable(ref expression, "drawingAreaTop", drawingArea.Top);
                ParseVariable(ref expression, "drawingAreaRight", drawingArea.Right);
                ParseVariable(ref expression, "drawingAreaBottom", drawingArea.Bottom);
                ParseVariable(ref expression, "drawingAreaWidth", drawingArea.Width);
                ParseVariable(ref expression, "drawingAreaHeight", drawingArea.Height);
            }
            using (DataTable dataTable = new DataTable())
            {
                try { return Convert.ToSingle(dataTable.Compute(expression, null)); }
                catch (EvaluateException ex)
                {
                    UiHelpers.LogError(ex);
                    return 0;
                }
            }
        }
        private static void ParseVariable(ref string expression, string variable, float value)
        {
            // Invariant culture writes '.' as the decimal separator, which is the form
            // DataTable.Compute parses.
            expression = expression.Replace(variable, value.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }
        /// <summary>
        /// Sets the autoshape type and adjustment values. A failed type change is ignored.
        /// Adjustments are invariant-culture numbers separated by ';', matched to the shape's
        /// 1-based adjustment indexes. Values beyond the shape's adjustment count are dropped, and
        /// an entry that is not a number throws FormatException from float.Parse out of this
        /// method.
        /// </summary>
        private static void ApplyShape(Shape shp, XmlElement xPosition)
        {
            if (xPosition != null)
            {
                if (xPosition.HasAttribute("autoshape"))
                {
                    try
                    {
                        // An unparsable autoshape value falls back to 1.
                        MsoAutoShapeType autoShape = (MsoAutoShapeType)xPosition.GetAttribute("autoshape").ParseInt(1);
                        if (shp.AutoShapeType != autoShape)
                            shp.AutoShapeType = autoShape;
                    }
                    catch { }
                }
                if (xPosition.HasAttribute("adjustments"))
                {
                    Adjustments ajts = shp.Adjustments;
                    float[] xAdjustments = xPosition.GetAttribute("adjustments").Split(';').Select(s => { return float.Parse(s, System.Globalization.CultureInfo.InvariantCulture); }).ToArray();
                    for (int i = 0; i < xAdjustments.Length; i++)
                    {
                        int ajtCount = 0;
                        // If Count cannot be read it stays 0, so no adjustment is written.
                        try { ajtCount = ajts.Count; }
                        catch { }
                        if (i < ajtCount)
                        {
                            // An adjustment that already matches is skipped, and later values are
                            // still set when they differ.
                            if (ajts[i + 1] == xAdjustments[i])
                                continue;
                            ajts[i + 1] = xAdjustments[i];
                        }
                    }
                    Marshal.ReleaseComObject(ajts);
                }
            }
        }
        /// <summary>
        /// Writes line properties. Tables are skipped, and colors go through
        /// FormatHelpers.AssignColor, which receives the attribute text as it is.
        /// </summary>
        private static void ApplyLine(Shape shp, XmlElement xLine)
        {
            if (xLine != null && shp.HasTable == MsoTriState.msoFalse)
            {
                LineFormat ln = shp.Line;
                if (xLine.HasAttribute("dashStyle"))
                {
                    MsoLineDashStyle dashStyle = (MsoLineDashStyle)xLine.GetAttribute("dashStyle").ParseInt();
                    if (ln.DashStyle != dashStyle)
                        ln.DashStyle = dashStyle;
                }
                if (xLine.HasAttribute("foreColor"))
                {
                    FormatHelpers.AssignColor(ln.ForeColor, xLine.GetAttribute("foreColor"));
                }
                if (xLine.HasAttribute("style"))
                {
                    MsoLineStyle style = (MsoLineStyle)xLine.GetAttribute("style").ParseInt();
                    if (ln.Style != style)
                        ln.Style = style;
                }
                if (xLine.HasAttribute("transparency"))
                {
                    float transparency = xLine.GetAttribute("transparency").ParseFloat();
                    if (ln.Transparency != transparency)
                        ln.Transparency = transparency;
                }
                if (xLine.HasAttribute("weight"))
                {
                    float weight = xLine.GetAttribute("weight").ParseFloat();
                    if (ln.Weight != weight)
                        ln.Weight = weight;
                }
                if (xLine.HasAttribute("visible"))
                {
                    MsoTriState visible = xLine.GetAttribute("visible").ParseMsoTriState();
                    if (ln.Visible != visible)
                        ln.Visible = visible;
                }
                Marshal.ReleaseComObject(ln);
            }
        }
        /// <summary>
        /// Writes fill properties; lines and connectors have no fill and are skipped. visible is
        /// parsed at the start because it controls both the switch to a solid fill and the final
        /// visibility write. That write happens only when the attribute exists.
        /// </summary>
        private static void ApplyFill(Shape shp, XmlElement xFill)
        {
            if (xFill != null && shp.Type != MsoShapeType.msoLine && shp.Connector != MsoTriState.msoTrue)
            {
                MsoTriState visible = xFill.GetAttribute("visible").ParseMsoTriState();
                FillFormat f = shp.Fill;
                // A gradient is set only when both gradientStyle and gradientVariant are present,
                // and never for shapes whose type value is 28.
                if (xFill.HasAttribute("gradientStyle") && xFill.HasAttribute("gradientVariant"))
                {
                    if (shp.Type != (MsoShapeType)28)
                    {
                        if (xFill.HasAttribute("gradientStops"))
                        {
                            // Stops are "color;position[;transparency]" separated by '|'. The
                            // first and last entries configure the two stops that TwoColorGradient
                            // creates, and middle entries are inserted before the end stop. For
                            // example, with three entries, the middle one is inserted at index 2.
                            // That pushes the original end stop to index 3, which is i + 1 for the
                            // last entry.
                            string[] gss = xFill.GetAttribute("gradientStops").Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                            f.TwoColorGradient((MsoGradientStyle)xFill.GetAttribute("gradientStyle").ParseInt(), xFill.GetAttribute("gradientVariant").ParseInt());
                            GradientStops gr = f.GradientStops;
                            for (int i = 0; i < gss.Length; i++)
                            {
                                string[] gs = gss[i].Trim().Split(';');
                                if (gs.Length > 1)
                                {
                                    string color = gs[0];
                                    float position = gs[1].ParseFloat();
                                    // A missing third part means a transparency of 0.
                                    float transparency = gs.Length > 2 ? gs[2].ParseFloat(0) : 0;
                                    if (i == 0 || i == gss.Length - 1)
                                    {
                                        ColorFormat clf = i == 0 ? f.ForeColor : f.BackColor;
                                        FormatHelpers.AssignColor(clf, color);
                                        Marshal.ReleaseComObject(clf);
                                        GradientStop grs = gr[i + 1];
                                        grs.Position = position;
                                        grs.Transparency = transparency;
                                        Marshal.ReleaseComObject(grs);
                                    }
                                    else
                                    {
                                        gr.Insert(ColorHelpers.ToRgb(color), position, transparency, i + 1);
                                    }
                                }
                            }
                            Marshal.ReleaseComObject(gr);
                        }
                        else
                        {
                            // Without stops, backColor selects a two-color gradient and
                            // gradientDegree a one-color gradient. With neither, the gradient type
                            // is not changed.
                            if (xFill.HasAttribute("backColor"))
                            {
                                f.TwoColorGradient((MsoGradientStyle)xFill.GetAttribute("gradientStyle").ParseInt(), xFill.GetAttribute("gradientVariant").ParseInt());
                            }
                            else if (xFill.HasAttribute("gradientDegree"))
                            {
                                f.OneColorGradient((MsoGradientStyle)xFill.GetAttribute("gradientStyle").ParseInt(), xFill.GetAttribute("gradientVariant").ParseInt(), xFill.GetAttribute("gradientDegree").ParseFloat());
                            }
                        }
                        if (xFill.HasAttribute("gradientAngle"))
                            f.GradientAngle = xFill.GetAttribute("gradientAngle").ParseFloat();
                    }
                }
                else if (f.Type != MsoFillType.msoFillSolid && visible == MsoTriState.msoTrue)
                {
                    // A non-gradient preset switches the fill to solid only when it asks for a
                    // visible fill and the fill is not solid already.
                    f.Solid();
                }
                // Colors are written after the gradient or solid setup. When both stops and
                // foreColor are present, foreColor is the last write to the fore color.
                if (xFill.HasAttribute("foreColor"))
                    FormatHelpers.AssignColor(f.ForeColor, xFill.GetAttribute("foreColor"));
                if (xFill.HasAttribute("backColor"))
                    FormatHelpers.AssignColor(f.BackColor, xFill.GetAttribute("backColor"));
                if (xFill.HasAttribute("transparency"))
                {
                    float transparency = xFill.GetAttribute("transparency").ParseFloat();
                    if (f.Transparency != transparency)
                        f.Transparency = transparency;
                }
                if (xFill.HasAttribute("visible"))
                    if (f.Visible != visible)
                        f.Visible = visible;
                Marshal.ReleaseComObject(f);
            }
        }
        /// <summary>
        /// Writes shadow properties. The fore color is an HTML color, written as RGB, or else a
        /// theme color index, with 1 used when the value does not parse. A style or type of "-2"
        /// leaves that property unchanged.
        /// </summary>
        private static void ApplyShadow(Shape shp, XmlElement xShadow)
        {
            if (xShadow != null)
            {
                ShadowFormat sh = shp.Shadow;
                if (xShadow.HasAttribute("visible"))
                {
                    MsoTriState visible = xShadow.GetAttribute("visible").ParseMsoTriState();
                    if (sh.Visible != visible)
                        sh.Visible = visible;
                }
                if (xShadow.HasAttribute("foreColor"))
                {
                    string val = xShadow.GetAttribute("foreColor");
                    ColorFormat clrf = sh.ForeColor;
                    if (ColorHelpers.IsHtml(val))
                    {
                        int rgb = ColorHelpers.ToRgb(ColorHelpers.FromHtml(val));
                        // The RGB value is also written when the color type differs, so a theme
                        // color with the same RGB is turned into a plain RGB color.
                        if (clrf.RGB != rgb || clrf.Type != MsoColorType.msoColorTypeRGB)
                            clrf.RGB = rgb;
                    }
                    else
                    {
                        MsoThemeColorIndex themeColorID = (MsoThemeColorIndex)val.ParseInt(1);
                        if (clrf.ObjectThemeColor != themeColorID || clrf.Type != MsoColorType.msoColorTypeScheme)
                            clrf.ObjectThemeColor = themeColorID;
                    }
                    Marshal.ReleaseComObject(clrf);
                }
                if (xShadow.HasAttribute("rotateWithShape"))
                {
                    MsoTriState rotateWithShape = xShadow.GetAttribute("rotateWithShape").ParseMsoTriState();
                    if (sh.RotateWithShape != rotateWithShape)
                        sh.RotateWithShape = rotateWithShape;
                }
                if (xShadow.HasAttribute("style") && xShadow.GetAttribute("style") != "-2")
                {
                    MsoShadowStyle style = (MsoShadowStyle)xShadow.GetAttribute("style").ParseInt();
                    if (sh.Style != style)
                        sh.Style = style;
                }
                if (xShadow.HasAttribute("type") && xShadow.GetAttribute("type") != "-2")
                {
                    MsoShadowType type = (MsoShadowType)xShadow.GetAttribute("type").ParseInt();
                    if (sh.Type != type)
                        sh.Type = type;
                }
                if (xShadow.HasAttribute("blur"))
                {
                    float blur = xShadow.GetAttribute("blur").ParseFloat();
                    if (sh.Blur != blur)
                        sh.Blur = blur;
                }
                if (xShadow.HasAttribute("obscured"))
                {
                    MsoTriState obscured = xShadow.GetAttribute("obscured").ParseMsoTriState();
                    if (sh.Obscured != obscured)
                        sh.Obscured = obscured;
                }
                if (xShadow.HasAttribute("offsetX"))
                {
                    float offsetX = xShadow.GetAttribute("offsetX").ParseFloat();
                    if (sh.OffsetX != offsetX)
                        sh.OffsetX = offsetX;
                }
                if (xShadow.HasAttribute("offsetY"))
                {
                    float offsetY = xShadow.GetAttribute("offsetY").ParseFloat();
                    if (sh.OffsetY != offsetY)
                        sh.OffsetY = offsetY;
                }
                if (xShadow.HasAttribute("size"))
                {
                    float size = xShadow.GetAttribute("size").ParseFloat();
                    if (sh.Size != size)
                        sh.Size = size;
                }
                if (xShadow.HasAttribute("transparency"))
                {
                    float transparency = xShadow.GetAttribute("transparency").ParseFloat();
                    if (sh.Transparency != transparency)
                        sh.Transparency = transparency;
                }
                Marshal.ReleaseComObject(sh);
            }
        }
        /// <summary>
        /// Writes reflection properties. A type of 0 sets the reflection to none and ignores every
        /// other attribute. Otherwise the type is written first and then blur, offset, size and
        /// transparency.
        /// </summary>
        private static void ApplyReflection(Shape shp, XmlElement xReflection)
        {
            if (xReflection != null)
            {
                ReflectionFormat r = shp.Reflection;
                if (xReflection.HasAttribute("type") && xReflection.GetAttribute("type").ParseInt() == 0)
                {
                    if (r.Type != MsoReflectionType.msoReflectionTypeNone)
                        r.Type = MsoReflectionType.msoReflectionTypeNone;
                }
                else
                {
                    if (xReflection.HasAttribute("type"))
                    {
                        MsoReflectionType type = (MsoReflectionType)xReflection.GetAttribute("type").ParseInt();
                        if (r.Type != type)
                            r.Type = type;
                    }
                    if (xReflection.HasAttribute("blur"))
                    {
                        float blur = xReflection.GetAttribute("blur").ParseFloat();
                        if (r.Blur != blur)
                            r.Blur = blur;
                    }
                    if (xReflection.HasAttribute("offset"))
                    {
                        float offset = xReflection.GetAttribute("offset").ParseFloat();
                        if (r.Offset != offset)
                            r.Offset = offset;
                    }
                    if (xReflection.HasAttribute("size"))
                    {
                        float size = xReflection.GetAttribute("size").ParseFloat();
                        if (r.Size != size)
                            r.Size = size;
                    }
                    if (xReflection.HasAttribute("transparency"))
                    {
                        float transparency = xReflection.GetAttribute("transparency").ParseFloat();
                        if (r.Transparency != transparency)
                            r.Transparency = transparency;
                    }
                }
                Marshal.ReleaseComObject(r);
            }
        }

        // OVERRIDES

        private void CustomizationHint_Click(object sender, EventArgs e)
        {
            // Opens a fixed web address through the shell's default handler.
            System.Diagnostics.Process.Start("https://www.vendor.example/powerpoint/customization");
        }
        
        /// <summary>
        /// For ApplyPreset buttons, the icon is found from the preset id in the tag: a
        /// zoom-specific file, then a plain file, then a resource named id_presetId_Image. Group
        /// buttons use only the icon files. Everything else falls through to the base class.
        /// </summary>
        public override Bitmap GetImage(string id, string tag = null, object control = null)
        {
            if (!String.IsNullOrWhiteSpace(tag))
            {
                if (id == "ApplyPreset")
                {
                    string xTag = tag.Split(';').First();
                    string iconPath = Path.Combine(Paths.Icons, string.Format("{0}_{1}.png", xTag, UiHelpers.ZoomPercent));
                    if (!File.Exists(iconPath))
                        iconPath = Path.Combine(Paths.Icons, string.Format("{0}.png", xTag));
                    if (File.Exists(iconPath))
                        return new Bitmap(iconPath);
                    else if (ResourceManager.GetObject(id + "_" + xTag + "_Image") is Bitmap preset)
                        return preset;
                }
                else if (id == "Group")
                {
                    string iconPath = Path.Combine(Paths.Icons, string.Format("{0}_{1}.png", tag, UiHelpers.ZoomPercent));
                    if (!File.Exists(iconPath))
                        iconPath = Path.Combine(Paths.Icons, string.Format("{0}.png", tag));
                    if (File.Exists(iconPath))
                        return new Bitmap(iconPath);
                }
            }
            // Also used when a preset or group tag has no matching icon.
            return base.GetImage(id, tag, control);
        }

        /// <summary>
        /// Same lookup as GetImage, but for the large "_L" icon files and the "_ImageLarge"
        /// resources.
        /// </summary>
        public override Bitmap GetImageLarge(string id, string tag = null, object control = null)
        {
            if (!String.IsNullOrWhiteSpace(tag))
            {
                if (id == "ApplyPreset")
                {
                    string xTag = tag.Split(';').First();
                    string iconPath = Path.Combine(Paths.Icons, string.Format("{0}_L_{1}.png", xTag, UiHelpers.ZoomPercent));
                    if (!File.Exists(iconPath))
                        iconPath = Path.Combine(Paths.Icons, string.Format("{0}_L.png", xTag));
                    if (File.Exists(iconPath))
                        return new Bitmap(iconPath);
                    else if (ResourceManager.GetObject(id + "_" + xTag + "_ImageLarge") is Bitmap preset)
                        return preset;
                }
                else if (id == "Group")
                {
                    string iconPath = Path.Combine(Paths.Icons, string.Format("{0}_L_{1}.png", tag, UiHelpers.ZoomPercent));
                    if (!File.Exists(iconPath))
                        iconPath = Path.Combine(Paths.Icons, string.Format("{0}_L.png", tag));
                    if (File.Exists(iconPath))
                        return new Bitmap(iconPath);
                }
            }
            return base.GetImage(id, tag, control);
        }

        /// <summary>
        /// For ApplyPreset the label is the text after the first ';' in the tag. For example,
        /// "Level1;First level" gives "First level", and a tag without ';' falls through to the
        /// base label.
        /// </summary>
        public override string GetLabel(string id, string tag = null, object control = null)
        {
            if (id == "ApplyPreset" && !String.IsNullOrWhiteSpace(tag))
            {
                string[] tagAtoms = tag.Split(';');
                if (tagAtoms.Length > 1)
                    return tagAtoms[1];
            }
            return base.GetLabel(id, tag, control);
        }

        public override string GetToolTipTitle(string id, string tag = null, object control = null)
        {
            if (id == "ApplyPreset" && !String.IsNullOrWhiteSpace(tag))
            {
                // The tooltip title for a preset button is the same as its label.
                return GetLabel(id, tag, control);
            }
            return base.GetToolTipTitle(id, tag, control);
        }

        /// <summary>
        /// Builds dynamic ribbon menu XML listing the presets of the style group whose id equals
        /// tag. Each button carries the preset id in its tag and names the OnAction and GetImage
        /// callbacks. The Default group falls back to the Level1 to Level9 presets. If the menu is
        /// still empty, one placeholder button without an action is added.
        /// </summary>
        public override string GetContent(string id, string tag = null, object control = null)
        {
            SafeXmlDocument xDoc = FileHelpers.LoadXmlDocumentInCurrentStyle("FormatWizard.xml");
            XmlDocument xResult = new XmlDocument();
            XmlElement xMenu = xResult.CreateElement("menu");
            // The namespace is added as a plain attribute, so the serialized OuterXml carries the
            // customUI namespace declaration on the root element.
            xMenu.SetAttribute("xmlns", "http://schemas.microsoft.com/office/2006/01/customui");
            xResult.AppendChild(xMenu);
            // The tag is placed directly inside single quotes, unlike GetPreset, which uses
            // XPathLiteral. A ribbon tag must not contain '. If the style's FormatWizard.xml did
            // not load, only the fallback button is added.
            if (xDoc != null)
            foreach (XmlElement xPreset in xDoc.SelectNodes("//group[@id='" + tag + "']/preset"))
            {
                XmlElement xButton = xResult.CreateElement("button");
                // The counter keeps every generated button id distinct, even across separate
                // calls.
                xButton.SetAttribute("id", string.Format("telteZo.FormatWizard.ApplyPreset-{0}", applyPresetId));
                xButton.SetAttribute("label", xPreset.GetAttributeInCurrentCulture("name"));
                // The button tag is the bare preset id, the form that GetImage, GetLabel and
                // Execute's ApplyPreset case take apart on ';'.
                xButton.SetAttribute("tag", xPreset.GetAttribute("id"));
                xButton.SetAttribute("onAction", "OnAction");
                xButton.SetAttribute("getImage", "GetImage");
                xMenu.AppendChild(xButton);
                applyPresetId++;
            }
            // The fallback runs only for the Default group and only when the group lookup added no
            // buttons.
            if (xDoc != null && tag == "Default" && !xMenu.HasChildNodes)
            {
                string[] fallbackLabels = new string[] { "First level", "Second level", "Third level", "Heading", "Emphasis", "Large text bullet", "Statements", "Data", "Data subtext" };
                // One pass per fallback label: the preset ids are Level1 to Level9, and a button
                // is added only for ids that the style file defines.
                for (int i = 0; i < 9; i++)
                {
                    string id0 = string.Format("Level{0}", i + 1);
                    if (xDoc.SelectSingleNode("//preset[@id='" + id0 + "']") != null)
                    {
                        XmlElement xButton = xResult.CreateElement("button");
                        xButton.SetAttribute("id", string.Format("telteZo.FormatWizard.ApplyPreset-{0}", applyPresetId));
                        xButton.SetAttribute("label", fallbackLabels[i]);
                        xButton.SetAttribute("tag", id0);
                        xButton.SetAttribute("onAction", "OnAction");
                        xButton.SetAttribute("getImage", "GetImage");
                        xMenu.AppendChild(xButton);
                        applyPresetId++;
                    }
                }
            }
            // The placeholder has no onAction or image, so clicking it does nothing. It appears
            // whenever no preset button was added, including when the style file did not load.
            if (!xMenu.HasChildNodes)
            {
                XmlElement xButton = xResult.CreateElement("button");
                xButton.SetAttribute("id", string.Format("telteZo.FormatWizard.ApplyPreset-{0}", applyPresetId));
                xButton.SetAttribute("label", ResourceManager.GetString("GroupNotAvailableInCurrentStyle"));
                xMenu.AppendChild(xButton);
                applyPresetId++;
            }
            return xResult.OuterXml;
        }
    }
}
