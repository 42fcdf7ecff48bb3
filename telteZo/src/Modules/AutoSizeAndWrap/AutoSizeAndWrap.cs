/*
 * Keeps two task-pane toggle buttons in step with the autosize and word-wrap settings of the
 * current PowerPoint selection, and lets the user flip those settings. A static flag makes only
 * the first instance subscribe to the application's selection-change event. The handler reads the
 * selection's text frame and sets each button's Pressed value. Execute routes the two button ids
 * to methods that walk the selected shapes, or the selected children of a group, then toggle the
 * setting on the whole range and update the matching button.
 */
using telteZo.Controls;
using telteZo.Helpers;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Runtime.InteropServices;
using MsoTriState = Microsoft.Office.Core.MsoTriState;

namespace telteZo.Modules.AutoSizeAndWrap
{
	public class AutoSizeAndWrap : Module
	{
		#region Fields

		/// <summary>
		/// Static, so it is shared by all instances and nothing resets it; the event handler is
		/// attached once, however many module instances are created.
		/// </summary>
		private static bool initialized;

		#endregion

		public AutoSizeAndWrap()
		{
			// Without this guard each new instance would add another handler, and the buttons
			// would be updated several times on every selection change.
			if (initialized) return;
			initialized = true;
			PowerPointHelpers.PptApp.WindowSelectionChange += PptApp_WindowSelectionChange;
		}

		#region Override Methods

		/// <summary>
		/// Ids other than the two listed do nothing; sender and tag are not used.
		/// </summary>
		public override void Execute(string id, object sender, string tag)
		{
			if (id == "AutoSizeForm") AutoSizeForm();
			else if (id == "WrapText") WrapText();
		}

		#endregion

		#region Private Methods

		private void PptApp_WindowSelectionChange(Selection selection)
		{
			if (!PowerPointHelpers.IsVisible) return;

			DocumentWindow dw = null;
			try
			{
				dw = selection.Parent as DocumentWindow;
				if (dw == null) return;
				TaskPane tp = TaskPaneManager.GetCurrentTaskPane();
				// Only the task pane bound to the window whose selection changed is updated; a
				// change in another window leaves the current pane's buttons alone.
				if (tp == null || tp.WindowHandle != dw.HWND) return;
				// The module is looked up in the pane by this class's type name, so the buttons
				// belong to the pane's own instance, which need not be the instance whose handler
				// is running.
				string name = GetType().Name;
				if (!tp.Modules.ContainsKey(name)) return;

				Module module = tp.Modules[name];
				TaskPaneButton tpbAutoSize = module.FindControl("AutoSizeForm", null) as TaskPaneButton;
				TaskPaneButton tpbWrapText = module.FindControl("WrapText", null) as TaskPaneButton;
				if (tpbAutoSize == null && tpbWrapText == null) return;

				// Both start false, so a selection that is not shapes or text, a view other than
				// slide or master, or a COM failure while reading leaves both buttons unpressed.
				bool pressedAutoSize = false;
				bool pressedWrapText = false;
				Pane pn = null;
				ShapeRange shprng = null;
				TextFrame tf = null;
				try
				{
					pn = dw.ActivePane;
					PpViewType vt = pn.ViewType;
					if (vt == PpViewType.ppViewSlide ||
						vt == PpViewType.ppViewSlideMaster ||
						vt == PpViewType.ppViewTitleMaster)
					{
						PpSelectionType st = selection.Type;
						if (st == PpSelectionType.ppSelectionShapes ||
							st == PpSelectionType.ppSelectionText)
						{
							shprng = selection.ShapeRange;
							if (shprng.HasTextFrame == MsoTriState.msoTrue)
							{
								tf = shprng.TextFrame;
								// With several shapes whose settings differ, the range reports a
								// mixed value, which matches neither test, so the button shows
								// unpressed.
								if (tf.AutoSize == PpAutoSize.ppAutoSizeShapeToFitText) pressedAutoSize = true;
								if (tf.WordWrap == Microsoft.Office.Core.MsoTriState.msoTrue) pressedWrapText = true;
							}
						}
					}
				}
				catch
				{
					//nop
				}
				finally
				{
					if (tf != null) Marshal.ReleaseComObject(tf);
					if (shprng != null) Marshal.ReleaseComObject(shprng);
					if (pn != null) Marshal.ReleaseComObject(pn);
				}

				if (tpbAutoSize != null) tpbAutoSize.Pressed = pressedAutoSize;
				if (tpbWrapText != null) tpbWrapText.Pressed = pressedWrapText;
			}
			catch
			{
				//nop
			}
			finally
			{
				// Released in the outer finally so the early returns above still release the
				// window.
				if (dw != null) Marshal.ReleaseComObject(dw);
			}
		}
		private void AutoSizeForm()
		{
			if (!PowerPointHelpers.HasShapeOrTextSelection(true)) return;
			// The button is looked up before the selection is read, so its Pressed state can be
			// set right after the toggle.
			TaskPaneButton tpbAutoSize = (TaskPaneButton)FindControl("AutoSizeForm", null);
			DocumentWindow dw = null;
			Selection sel = null;
			ShapeRange shprng = null;
			TextFrame tf = null;
			try
			{
				dw = PowerPointHelpers.PptApp.ActiveWindow;
				sel = dw.Selection;
				// When shapes inside a group are selected, the child range is used, so only those
				// children are changed and not the whole group.
				shprng = sel.HasChildShapeRange ? sel.ChildShapeRange : sel.ShapeRange;
				foreach (Shape shp in shprng)
				{
					TextFrame tf0 = null;
					TextRange tr = null;
					try
					{
						tf0 = shp.TextFrame;
						// Shapes whose frame reports no text get an empty string assigned to their
						// text; failures on shapes without a usable text frame are swallowed so
						// the loop moves on to the next shape.
						if (tf0.HasText == MsoTriState.msoFalse)
						{
							try
							{
								tr = tf0.TextRange;
								tr.Text = string.Empty;
							}
							catch
							{
								//nop
							}
						}
					}
					catch
					{
						//nop
					}
					finally
					{
						if (tr != null) Marshal.ReleaseComObject(tr);
						if (tf0 != null) Marshal.ReleaseComObject(tf0);
						// Each enumerated shape is released on every pass, whether or not the text
						// step failed.
						Marshal.ReleaseComObject(shp);
					}
				}
				try
				{
					tf = shprng.TextFrame;
					// Trace: one shape set to shape-to-fit and one set to none gives mixed, so
					// both become shape-to-fit and the button is pressed; a second click finds
					// shape-to-fit and sets none. Other autosize values match no case and change
					// nothing.
					switch (tf.AutoSize)
					{
						case PpAutoSize.ppAutoSizeMixed:
						case PpAutoSize.ppAutoSizeNone:
							tf.AutoSize = PpAutoSize.ppAutoSizeShapeToFitText;
							tpbAutoSize.Pressed = true;
							break;
						case PpAutoSize.ppAutoSizeShapeToFitText:
							tf.AutoSize = PpAutoSize.ppAutoSizeNone;
							tpbAutoSize.Pressed = false;
							break;
					}
				}
				catch
				{
					//nop
				}
			}
			finally
			{
				if (tf != null) Marshal.ReleaseComObject(tf);
				if (shprng != null) Marshal.ReleaseComObject(shprng);
				if (sel != null) Marshal.ReleaseComObject(sel);
				if (dw != null) Marshal.ReleaseComObject(dw);
			}
		}
		/// <summary>
		/// Same steps as AutoSizeForm, but toggles word wrap instead of autosize.
		/// </summary>
		private void WrapText()
		{
			if (!PowerPointHelpers.HasShapeOrTextSelection(true)) return;
			TaskPaneButton tpbWrapText = (TaskPaneButton)FindControl("WrapText", null);
			DocumentWindow dw = null;
			Selection sel = null;
			ShapeRange shprng = null;
			TextFrame tf = null;
			try
			{
				dw = PowerPointHelpers.PptApp.ActiveWindow;
				sel = dw.Selection;
				shprng = sel.HasChildShapeRange ? sel.ChildShapeRange : sel.ShapeRange;
				foreach (Shape shp in shprng)
				{
					TextFrame tf0 = null;
					TextRange tr = null;
					try
					{
						tf0 = shp.TextFrame;
						if (tf0.HasText == MsoTriState.msoFalse)
						{
							try
							{
								tr = tf0.TextRange;
								tr.Text = string.Empty;
							}
							catch
							{
								//nop
							}
						}
					}
					catch
					{
						//nop
					}
					finally
					{
						if (tr != null) Marshal.ReleaseComObject(tr);
						if (tf0 != null) Marshal.ReleaseComObject(tf0);
						Marshal.ReleaseComObject(shp);
					}
				}
				try
				{
					tf = shprng.TextFrame;
					// Mixed or off turns wrapping on for all selected shapes; on turns it off.
					switch (tf.WordWrap)
					{
						case MsoTriState.msoTriStateMixed:
						case MsoTriState.msoFalse:
							tf.WordWrap = MsoTriState.msoTrue;
							tpbWrapText.Pressed = true;
							break;
						case MsoTriState.msoTrue:
							tf.WordWrap = MsoTriState.msoFalse;
							tpbWrapText.Pressed = false;
							break;
					}
				}
				catch
				{
					//nop
				}
			}
			finally
			{
				if (tf != null) Marshal.ReleaseComObject(tf);
				if (shprng != null) Marshal.ReleaseComObject(shprng);
				if (sel != null) Marshal.ReleaseComObject(sel);
				if (dw != null) Marshal.ReleaseComObject(dw);
			}
		}

		#endregion
	}
}
