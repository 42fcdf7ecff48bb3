/*
 * Resizes and repositions the selected PowerPoint shapes against a reference rectangle, and keeps
 * a lock-aspect-ratio task pane button in step with the selection. Execute takes the selection, or
 * the child shapes when items inside a group are selected, and picks a reference rectangle. It
 * then passes each shape, wrapped in a RotatedShape, to Align, Stretch, Fill, Set, Increase or
 * Decrease, chosen by the prefix of the command id. The reference is the last selected shape when
 * several shapes are edited in matching mode; otherwise it is the style's drawing area or the
 * whole slide. A static flag attaches the selection-change handler only once across all instances.
 */
using Microsoft.Office.Core;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using System;
using System.Runtime.InteropServices;
using telteZo.Controls;
using telteZo.Helpers;
using telteZo.Modules;
using telteZo.Shortcuts;
using telteZo.Styles;

namespace telteZo.Modules.AlignSize
{
    public class AlignSize : Module
    {
        /// <summary>
        /// Shared by all instances, so the WindowSelectionChange handler is attached only by the
        /// first constructed instance and is never attached twice.
        /// </summary>
        private static bool initialized = false;

        public AlignSize()
        {
            if (initialized) return;
            initialized = true;
            PptApp.WindowSelectionChange += PptApp_WindowSelectionChange;
        }

        public override void Execute(string id, object sender, string tag)
        {
            // Nothing happens when SmartArt is selected or the shape-selection check fails.
            if (Helpers.PowerPointHelpers.HasSmartArtSelection()) return;
            if (!Helpers.PowerPointHelpers.HasShapeSelection(1, int.MaxValue, true)) return;

            PowerPoint.DocumentWindow window = null;
            PowerPoint.Selection sel = null;
            PowerPoint.ShapeRange shprng = null;

            try
            {
                window = PptApp.ActiveWindow;
                sel = window.Selection;
                // When shapes inside a group are selected, the child range is used so those items
                // are edited rather than the whole group.
                shprng = sel.HasChildShapeRange ? sel.ChildShapeRange : sel.ShapeRange;

                // All edits run in a callback handed to UnlockShapeHelpers.Unlock together with
                // the range.
                UnlockShapeHelpers.Unlock(shprng, () => 
                {
                    if (id == "LockAspectRatio")
                    {
                        LockAspectRatio(shprng);
                        return;
                    }

                    // When false, the last selected shape is the master and the others are changed
                    // to match it. Example: three shapes, AlignWidth, no Ctrl, so shapes 1 and 2
                    // take the width of shape 3. When true, every shape is measured against the
                    // drawing area or the slide. Ctrl counts only when sender is non-null.
                    bool selection = shprng.Count == 1 || id.StartsWith("Increase", StringComparison.Ordinal) || id.StartsWith("Decrease", StringComparison.Ordinal) || id.StartsWith("Set", StringComparison.Ordinal) || (sender != null && ShortcutManager.CtrlDown);

                    PowerPoint.Shape shp;
                    RotatedShape rshp;
                    System.Drawing.RectangleF masterRect;

                    if (!selection)
                    {
                        // ShapeRange is 1-based, so Count is the last shape. Its rotated bounds
                        // are copied into a RectangleF before the COM object is released.
                        shp = shprng[shprng.Count];
                        rshp = new RotatedShape(shp);
                        masterRect = new System.Drawing.RectangleF(rshp.Left, rshp.Top, rshp.Width, rshp.Height);
                        Marshal.ReleaseComObject(shp);
                    }
                    else
                    {
                        Style style = StyleManager.GetStyle(false);

                        // Stretch ids always use the slide bounds. A Fill id in this branch still
                        // uses the drawing area, because it is renamed to Stretch only later.
                        if (style == null || style.DrawingArea == null || id.StartsWith("Stretch", StringComparison.Ordinal))
                        {
                            PowerPoint.Presentation pres = PowerPointHelpers.PptApp.ActivePresentation;
                            PowerPoint.PageSetup setup = pres.PageSetup;
                            masterRect = new System.Drawing.RectangleF(0, 0, setup.SlideWidth, setup.SlideHeight);
                            Marshal.ReleaseComObject(setup);
                            Marshal.ReleaseComObject(pres);
                        }
                        else
                        {
                            var area = style.DrawingArea;
                            masterRect = new System.Drawing.RectangleF(area.Left, area.Top, area.Width, area.Height);
                        }
                    }

                    // In matching mode the bound stops one short, so the master shape itself is
                    // never modified.
                    for (int i = 1; i <= (selection ? shprng.Count : shprng.Count - 1); i++)
                    {
                        shp = shprng[i];
                        rshp = new RotatedShape(shp);

                        if (id.StartsWith("Align", StringComparison.Ordinal))
                        {
                            Align(id, rshp, masterRect);
                        }
                        else if (id.StartsWith("Increase", StringComparison.Ordinal))
                        {
                            Increase(id, rshp);
                        }
                        else if (id.StartsWith("Decrease", StringComparison.Ordinal))
                        {
                            Decrease(id, rshp);
                        }
                        else if (id.StartsWith("Stretch", StringComparison.Ordinal) || (selection && id.StartsWith("Fill", StringComparison.Ordinal)))
                        {
                            // In selection mode Fill becomes the matching Stretch, e.g. FillLeft
                            // becomes StretchLeft, so the shape grows to the reference edge.
                            Stretch(id.Replace("Fill", "Stretch"), rshp, masterRect);
                        }
                        else if (id.StartsWith("Fill", StringComparison.Ordinal))
                        {
                            Fill(id, rshp, masterRect);
                        }
                        else if (id.StartsWith("Set", StringComparison.Ordinal))
                        {
                            Set(id, rshp);
                        }
                        
                        // Each item is released on every iteration.
                        Marshal.ReleaseComObject(shp);
                    }
                });
            }
            finally
            {
                // Released in reverse order of acquisition.
                if (shprng != null) Marshal.ReleaseComObject(shprng);
                if (sel != null) Marshal.ReleaseComObject(sel);
                if (window != null) Marshal.ReleaseComObject(window);
            }
        }

        private void Set(string id, RotatedShape rshp)
        {
            switch (id)
            {
                case "SetWidthToHeight":
                    // The shape keeps its centre: width 100 and height 60 give Left += 20 and
                    // Width 60.
                    rshp.Left += (rshp.Width - rshp.Height) / 2;
                    rshp.Width = rshp.Height;
                    break;
                case "SetHeightToWidth":
                    rshp.Top += (rshp.Height - rshp.Width) / 2;
                    rshp.Height = rshp.Width;
                    break;
            }
        }

        private void Align(string id, RotatedShape rshp, System.Drawing.RectangleF masterRect)
        {
            switch (id)
            {
                // Only size changes here; position changes only in the "And" variants.
                case "AlignWidth":
                    rshp.Width = masterRect.Width;
                    break;
                case "AlignHeight":
                    rshp.Height = masterRect.Height;
                    break;
                case "AlignWidthAndHeight":
                    rshp.Width = masterRect.Width;
                    rshp.Height = masterRect.Height;
                    break;
                case "AlignWidthAndLeft":
                    rshp.Width = masterRect.Width;
                    rshp.Left = masterRect.Left;
                    break;
                case "AlignHeightAndTop":
                    rshp.Height = masterRect.Height;
                    rshp.Top = masterRect.Top;
                    break;
            }
        }

        private void Stretch(string id, RotatedShape rshp, System.Drawing.RectangleF masterRect)
        {
            switch (id)
            {
                case "StretchLeft":
                    // Moves the left edge to the master's left edge and keeps the right edge
                    // fixed. This runs only if the right edge lies past the master's left.
                    // Example: Left 100, Width 50, master Left 20 gives Width 130 and Left 20, and
                    // the right edge stays at 150.
                    if (rshp.Left + rshp.Width > masterRect.Left)
                    {
                        rshp.Width = rshp.Width + (rshp.Left - masterRect.Left);
                        rshp.Left = masterRect.Left;
                    }
                    break;
                case "StretchRight":
                    // Moves the right edge to the master's right edge with Left unchanged. The
                    // check keeps the new width positive.
                    if (masterRect.Left + masterRect.Width > rshp.Left)
                    {
                        rshp.Width = masterRect.Left + masterRect.Width - rshp.Left;
                    }
                    break;
                case "StretchUp":
                    if (rshp.Top + rshp.Height > masterRect.Top)
                    {
                        rshp.Height = rshp.Height + (rshp.Top - masterRect.Top);
                        rshp.Top = masterRect.Top;
                    }
                    break;
                case "StretchDown":
                    if (masterRect.Top + masterRect.Height > rshp.Top)
                    {
                        rshp.Height = masterRect.Top + masterRect.Height - rshp.Top;
                    }
                    break;
            }
        }

        private void Fill(string id, RotatedShape rshp, System.Drawing.RectangleF masterRect)
        {
            switch (id)
            {
                case "FillLeft":
                    // Grows the shape leftward to the master's right edge, closing the gap between
                    // them. Example: master Left 0, Width 100, and shape Left 150, Width 50 give
                    // Width 100 and Left 100, with the right edge still at 200. If the shape does
                    // not extend past the master's right edge, it is unchanged.
                    if (rshp.Left + rshp.Width > masterRect.Left + masterRect.Width)
                    {
                        rshp.Width = rshp.Width + (rshp.Left - masterRect.Left - masterRect.Width);
                        rshp.Left = masterRect.Left + masterRect.Width;
                    }
                    break;
                case "FillRight":
                    // Extends the right edge to the master's left edge, only when the shape starts
                    // left of the master. Example: shape Left 10, master Left 100 gives Width 90.
                    if (masterRect.Left > rshp.Left)
                    {
                        rshp.Width = masterRect.Left - rshp.Left;
                    }
                    break;
                case "FillUp":
                    // Vertical form of FillLeft: the top moves to the master's bottom edge and the
                    // shape's bottom stays fixed.
                    if (rshp.Top + rshp.Height > masterRect.Top + masterRect.Height)
                    {
                        rshp.Height = rshp.Height + (rshp.Top - masterRect.Top - masterRect.Height);
                        rshp.Top = masterRect.Top + masterRect.Height;
                    }
                    break;
                case "FillDown":
                    // Vertical form of FillRight: the bottom moves to the master's top edge.
                    if (masterRect.Top > rshp.Top)
                    {
                        rshp.Height = masterRect.Top - rshp.Top;
                    }
                    break;
            }
        }

        private void Increase(string id, RotatedShape rshp)
        {
            // The step is 0.1 cm converted to points, applied once per shape per call.
            float increase = PowerPointHelpers.CentimetersToPoints(0.1f);

            switch (id)
            {
                case "IncreaseWidth":
                    rshp.Width += increase;
                    break;
                case "IncreaseHeight":
                    rshp.Height += increase;
                    break;
            }
        }

        private void Decrease(string id, RotatedShape rshp)
        {
            float decrease = PowerPointHelpers.CentimetersToPoints(0.1f);

            switch (id)
            {
                case "DecreaseWidth":
                    // Skipped when the dimension is below the step, so it never goes negative. At
                    // exactly the step it becomes zero.
                    if (rshp.Width >= decrease) rshp.Width -= decrease;
                    break;
                case "DecreaseHeight":
                    if (rshp.Height >= decrease) rshp.Height -= decrease;
                    break;
            }
        }

        private void LockAspectRatio(PowerPoint.ShapeRange shprng)
        {
            try
            {
                // Toggles the lock: mixed or false becomes true, and true becomes false. The
                // button's Pressed state mirrors the new value. Any exception leaves the method
                // silently.
                var button = (TaskPaneButton)FindControl("LockAspectRatio", null);
                switch (shprng.LockAspectRatio)
                {
                    case MsoTriState.msoTriStateMixed:
                    case MsoTriState.msoFalse:
                        shprng.LockAspectRatio = MsoTriState.msoTrue;
                        button.Pressed = true;
                        break;
                    case MsoTriState.msoTrue:
                        shprng.LockAspectRatio = MsoTriState.msoFalse;
                        button.Pressed = false;
                        break;
                }
            }
            catch
            {
            }
        }

        private void PptApp_WindowSelectionChange(PowerPoint.Selection sel)
        {
            // Skipped while PowerPointHelpers.IsVisible is false.
            if (!PowerPointHelpers.IsVisible) return;

            PowerPoint.DocumentWindow wnd = null;

            try
            {
                wnd = sel.Parent as PowerPoint.DocumentWindow;
                if (wnd == null) return;

                var taskpane = TaskPaneManager.GetCurrentTaskPane();
                // Updates only when the current task pane belongs to the window whose selection
                // changed, compared by window handle.
                if (taskpane == null || taskpane.WindowHandle != wnd.HWND) return;

                // The module is found by class name in that pane's Modules, so the button of the
                // pane's own module is updated. This need not be the instance that attached the
                // handler.
                string name = GetType().Name;
                if (!taskpane.Modules.ContainsKey(name)) return;

                var button = taskpane.Modules[name].FindControl("LockAspectRatio", null) as TaskPaneButton;
                if (button == null) return;

                bool pressed = false;
                PowerPoint.ShapeRange shprng = null;
                // If reading the shape range throws, pressed stays false. A mixed lock state also
                // leaves the button unpressed.
                try
                {
                    shprng = sel.ShapeRange;
                    if (shprng.LockAspectRatio == MsoTriState.msoTrue) pressed = true;
                }
                catch { }
                finally
                {
                    if (shprng != null) Marshal.ReleaseComObject(shprng);
                }

                button.Pressed = pressed;
            }
            catch
            {
            }
            finally
            {
                // The window obtained from sel.Parent is released on every path.
                if (wnd != null) Marshal.ReleaseComObject(wnd);
            }
        }
    }
}
