/*
 * Finds the chart the user has selected in the host Office application and returns it as a dynamic
 * COM object, or shows a message near the cursor and returns null. It first makes sure the host
 * has at least one open window, then branches on IsWD, IsXL and IsPPT. Word searches the selected
 * shapes for the first one holding a chart, Excel uses the application's active chart, and
 * PowerPoint takes the chart of the first selected shape. Intermediate COM wrappers are released
 * in finally blocks, while the returned chart is left to the caller.
 */
using System;

namespace telteZo.Modules.ChartWizard
{
  /// ------------------------------------------------------------------------------------
  /// <summary>
  /// Provides telteZo with methods to manipulate charts in PowerPoint, Excel, Word.
  /// </summary>
  /// ------------------------------------------------------------------------------------
  public partial class ChartWizard : Module
  {
    /// ------------------------------------------------------------------------------------
    /// <summary>
    /// Returns the active chart (from active presentation, workbook or Word document).
    /// </summary>
    /// ------------------------------------------------------------------------------------
    public dynamic GetActiveChart()
    {
      // Declared outside the try so the finally block can release the collection after the early
      // return or a failed Count read.
      dynamic windows = null;
      try
      {
        windows = AddIn.OfficeApp.Windows;
        if (windows.Count == 0)
        {
          Helpers.UiHelpers.ShowInformation(
            ResourceManager.GetString(IsWD ? "GetActiveChart_NoActiveDocument" :
            IsXL ? "GetActiveChart_NoActiveSpreadsheet" : "GetActiveChart_NoActivePresentation"),
            Helpers.FormLocation.NearCursor);

          // If there is no active window, then it doesn't make sense to continue.
          return null;
        }
      }
      finally
      {
        // Runs on both the early return and the fall-through, so the Windows collection is
        // released before any branch below touches the application.
        if (windows != null)
          System.Runtime.InteropServices.Marshal.ReleaseComObject(windows);
      }

      if (IsWD)
      {
        Microsoft.Office.Interop.Word.Selection selection = null;
        Microsoft.Office.Interop.Word.ShapeRange shapes = null;
        Microsoft.Office.Interop.Word.InlineShapes inlineShapes = null;

        try
        {
          selection = AddIn.OfficeApp.Selection;
          // When shapes inside a group are selected, ChildShapeRange holds them; otherwise the
          // top-level selected shapes are searched.
          if (selection.HasChildShapeRange)
            shapes = selection.ChildShapeRange;
          else
            shapes = selection.ShapeRange;

          // Inline shapes are searched only when no floating shapes are selected, so a selection
          // containing both never reaches inline charts.
          if (shapes.Count > 0)
          {
            foreach (Microsoft.Office.Interop.Word.Shape shape in shapes)
            {
              try
              {
                if (shape.HasChart == Microsoft.Office.Core.MsoTriState.msoTrue)
                {
                  // The chart is read before the finally block releases the shape wrapper that
                  // produced it.
                  return shape.Chart;
                }
              }
              finally
              {
                // Each enumerated shape wrapper is released, whether or not it held a chart.
                System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
              }
            }
          }
          else
          {
            inlineShapes = selection.InlineShapes;
            foreach (Microsoft.Office.Interop.Word.InlineShape shape in inlineShapes)
            {
              try
              {
                if (shape.HasChart == Microsoft.Office.Core.MsoTriState.msoTrue)
                {
                  return shape.Chart;
                }
              }
              finally
              {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
              }
            }
          }

          // Reached when neither loop finds a chart, including when the inline collection is
          // empty.
          Helpers.UiHelpers.ShowInformation(
            ResourceManager.GetString("GetActiveChart_NoActiveChart"),
            Helpers.FormLocation.NearCursor);
          return null;
        }
        catch (Exception)
        {
          // Any COM failure while reading the selection ends with the same message as finding no
          // chart.
          Helpers.UiHelpers.ShowInformation(
            ResourceManager.GetString("GetActiveChart_NoActiveChart"),
            Helpers.FormLocation.NearCursor);
          return null;
        }
        finally
        {
          // Released in reverse order of acquisition; the null checks cover wrappers that a branch
          // never assigned.
          if (inlineShapes != null)
            System.Runtime.InteropServices.Marshal.ReleaseComObject(inlineShapes);
          if (shapes != null)
            System.Runtime.InteropServices.Marshal.ReleaseComObject(shapes);
          if (selection != null)
            System.Runtime.InteropServices.Marshal.ReleaseComObject(selection);
        }
      }

      if (IsXL)
      {
        // ActiveChart is null when no chart is active, and casting null to the interop type
        // succeeds, so the check below handles that case.
        var chart = (Microsoft.Office.Interop.Excel.Chart)AddIn.OfficeApp.ActiveChart;

        if (chart == null)
        {
          Helpers.UiHelpers.ShowInformation(
            ResourceManager.GetString("GetActiveChart_NoActiveChart"),
            Helpers.FormLocation.NearCursor);

          return null;
        }

        return chart;
      }

      if (IsPPT)
      {
        Microsoft.Office.Interop.PowerPoint.DocumentWindow window = null;
        Microsoft.Office.Interop.PowerPoint.Selection selection = null;
        Microsoft.Office.Interop.PowerPoint.ShapeRange shapes = null;
        Microsoft.Office.Interop.PowerPoint.Shape shape = null;

        try
        {
          window = AddIn.OfficeApp.ActiveWindow;
          selection = window.Selection;

          if (selection.HasChildShapeRange)
            shapes = selection.ChildShapeRange;
          else
            shapes = selection.ShapeRange;

          // COM collections are 1-based, so this is the first selected shape; an empty range or a
          // shape without a chart throws, and the catch turns that into the no-chart message.
          shape = shapes[1];
          return shape.Chart;
        }
        catch (Exception)
        {
          Helpers.UiHelpers.ShowInformation(
            ResourceManager.GetString("GetActiveChart_NoActiveChart"),
            Helpers.FormLocation.NearCursor);
          return null;
        }
        finally
        {
          if (shape != null)
            System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
          if (shapes != null)
            System.Runtime.InteropServices.Marshal.ReleaseComObject(shapes);
          if (selection != null)
            System.Runtime.InteropServices.Marshal.ReleaseComObject(selection);
          if (window != null)
            System.Runtime.InteropServices.Marshal.ReleaseComObject(window);
        }
      }

      // Reached when none of IsWD, IsXL or IsPPT is true.
      return null;
    }
  }
}
