using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;

namespace telteZo.Helpers
{
    /// <summary>
    /// Shapes the user has locked in PowerPoint can't be moved or resized. These helpers lift the
    /// lock while a command works on them. Locked is read late-bound, since PowerPoint versions
    /// before the lock feature don't have it; there every shape counts as unlocked.
    /// </summary>
    public static class UnlockShapeHelpers
    {
        private const string LockedProperty = "Locked";

        /// <summary>
        /// Runs the action on the current selection's shapes with their locks lifted.
        /// </summary>
        public static void Unlock(Action action)
        {
            ShapeRange shapes = null;
            try
            {
                DocumentWindow window = PowerPointHelpers.PptApp.ActiveWindow;
                Selection selection = window.Selection;
                if (selection.Type == PpSelectionType.ppSelectionShapes || selection.Type == PpSelectionType.ppSelectionText)
                {
                    shapes = selection.HasChildShapeRange ? selection.ChildShapeRange : selection.ShapeRange;
                }
                Marshal.ReleaseComObject(selection);
                Marshal.ReleaseComObject(window);
            }
            catch
            {
                // no window or no selection: nothing to unlock
            }

            try
            {
                if (shapes != null) Unlock(shapes, action);
                else action();
            }
            finally
            {
                if (shapes != null) Marshal.ReleaseComObject(shapes);
            }
        }

        /// <summary>
        /// Lifts the lock of every locked shape in the range, runs the action and locks those
        /// shapes again, also when the action throws.
        /// </summary>
        public static void Unlock(ShapeRange shapes, Action action)
        {
            List<Shape> unlocked = new List<Shape>();
            try
            {
                foreach (Shape shape in shapes)
                {
                    if (UnlockShape(shape)) unlocked.Add(shape);
                    else Marshal.ReleaseComObject(shape);
                }

                action();
            }
            finally
            {
                foreach (Shape shape in unlocked)
                {
                    try
                    {
                        SetLocked(shape, MsoTriState.msoTrue);
                    }
                    catch
                    {
                        // the action deleted or replaced the shape
                    }
                    Marshal.ReleaseComObject(shape);
                }
            }
        }

        /// <summary>
        /// Lifts the shape's lock for good; true when it was locked.
        /// </summary>
        public static bool UnlockShape(Shape shape)
        {
            try
            {
                object locked = shape.GetType().InvokeMember(LockedProperty, BindingFlags.GetProperty, null, shape, null);
                if (locked == null || Convert.ToInt32(locked) != (int)MsoTriState.msoTrue) return false;

                SetLocked(shape, MsoTriState.msoFalse);
                return true;
            }
            catch (Exception)
            {
                // this PowerPoint has no shape locks
                return false;
            }
        }

        /// <summary>
        /// Whether the shape is locked; null when this PowerPoint has no shape locks.
        /// </summary>
        public static bool? IsShapeLocked(this Shape shape)
        {
            try
            {
                object locked = shape.GetType().InvokeMember(LockedProperty, BindingFlags.GetProperty, null, shape, null);
                return locked == null ? (bool?)null : Convert.ToInt32(locked) == (int)MsoTriState.msoTrue;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static void SetLocked(Shape shape, MsoTriState value)
        {
            shape.GetType().InvokeMember(LockedProperty, BindingFlags.SetProperty, null, shape, new object[] { value });
        }
    }
}
