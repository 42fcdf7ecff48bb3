/*
 * Implements commands, chosen by string id, that position PowerPoint shapes: aligning, docking,
 * distributing, stacking, swapping, duplicating, spacing, centering on corners, multiplying one
 * shape into a row or column, and mirroring a whole slide. Execute maps each id to one private
 * routine. Most routines read the active window's selection, preferring the child range when
 * shapes inside a group are selected. They run their moves inside UnlockShapeHelpers.Unlock and
 * change each shape through RotatedShape, so bounds account for rotation. In several commands the
 * last selected shape is the fixed reference and the other shapes move relative to it. COM objects
 * fetched from PowerPoint are released explicitly with Marshal.ReleaseComObject once they are no
 * longer needed.
 */
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using telteZo.Helpers;
using telteZo.Modules.SmartElements;
using telteZo.Modules.SmartElements.Elements;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using ShapeRange = Microsoft.Office.Interop.PowerPoint.ShapeRange;
using Shapes = Microsoft.Office.Interop.PowerPoint.Shapes;
using GroupShapes = Microsoft.Office.Interop.PowerPoint.GroupShapes;
using Adjustments = Microsoft.Office.Interop.PowerPoint.Adjustments;
using TextFrame2 = Microsoft.Office.Interop.PowerPoint.TextFrame2;
using DialogResult = System.Windows.Forms.DialogResult;
using telteZo.Modules.FormatWizard;
using Microsoft.Office.Core;
using telteZo.Modules.TimelineWizard;
using AlignPositionResource = telteZo.Resources.Modules.AlignPosition.AlignPosition;
using telteZo.Shortcuts;
using telteZo.Styles;

namespace telteZo.Modules.AlignPosition
{
	using Presentation = Microsoft.Office.Interop.PowerPoint.Presentation;
	/// <summary>
	/// Module subclass whose Execute method dispatches the positioning commands by id. Swap is
	/// static, so it can also be called without an instance.
	/// </summary>
	public class AlignPosition : Module
{
		/// <summary>
		/// When non-null, the parameterless MultiplyAndDistribute leaves the selected shape's COM
		/// reference unreleased in its finally block.
		/// </summary>
		private MultiplyAndDistributeInfo multiplyAndDistributeInfo;
		private Shape multiplyAndDistributeShape;

		/// <summary>
		/// Entry point for every command of this module. id selects the routine. sender is passed
		/// only to Align and Distribute, where a non-null sender lets the Ctrl key switch them to
		/// the drawing area. tag is read only for ids beginning with Swap. Unknown ids fall through
		/// the switch and change nothing.
		/// </summary>
		public override void Execute(string id, object sender, string tag)
		{
			// While SmartArt is selected nothing runs, whatever the id.
			if (PowerPointHelpers.HasSmartArtSelection())
			{
				return;
			}
			
			// Parse the 'tag' parameter. This allows us to make 'swap' presets.
			int hAlign = 1;
			// The default codes 1,1 make the Swap routines exchange left and top edges; code 2
			// exchanges centers and code 3 exchanges right or bottom edges.
			int vAlign = 1;
			// Example: id "Swap" with tag "2;3" gives hAlign 2 and vAlign 3, so the shapes trade
			// horizontal centers and bottom edges. A tag that does not split into exactly two
			// parts, or that has a non-integer part, leaves both codes at 1. Only Swap,
			// SwapHorizontally and SwapVertically pass the parsed codes on; the Centered variants
			// pass 2,2.
			if (id.StartsWith("Swap", StringComparison.Ordinal) && !string.IsNullOrWhiteSpace(tag))
			{
				string[] values = tag.Split(new char[] { ',', ';', '|' });
				if (values.Length == 2 && int.TryParse(values[0], out int result1) && int.TryParse(values[1], out int result2))
				{
					hAlign = result1;
					vAlign = result2;
				}
			}
			
				// run function...
			
			switch (id)
			{
				// AlignPositionTabNewGroupNewGroup
				case "AlignLeft":
				case "AlignCenter":
				case "AlignRight":
				case "AlignTop":
				case "AlignMiddle":
				case "AlignBottom":
				case "DockLeft":
				case "DockRight":
				case "DockUp":
				case "DockDown":
					// Align serves both the Align* and the Dock* ids and tells them apart by
					// prefix.
					Align(id, sender);
					break;
				case "DistributeHorizontally":
				case "DistributeVertically":
					Distribute(id, sender);
					break;
				case "SwitchObjects":
				case "SwapAdvanced":
					SwitchObjects();
					break;
				case "Swap":
					// The three flags are swapX, swapY and swapZ, so every Swap variant also
					// exchanges stacking order; the horizontal and vertical variants leave the
					// other axis alone.
					AlignPosition.Swap(true, true, true, hAlign, vAlign);
					break;
				case "SwapCentered":
					AlignPosition.Swap(true, true, true, 2, 2);
					break;
				case "SwapHorizontally":
					AlignPosition.Swap(true, false, true, hAlign, vAlign);
					break;
				case "SwapHorizontallyCentered":
					AlignPosition.Swap(true, false, true, 2, 2);
					break;
				case "SwapVertically":
					AlignPosition.Swap(false, true, true, hAlign, vAlign);
					break;
				case "SwapVerticallyCentered":
					AlignPosition.Swap(false, true, true, 2, 2);
					break;
				case "StackHorizontally":
				case "StackVertically":
					// Stack reads the id itself to choose the axis.
					Stack(id);
					break;
				
				// AlignPositionTabNewGroupGridLayoutNewGroup
				case "AlignInMatrix":
					AlignInMatrix();
					break;
				case "AlignInGoldenCanon":
					AlignInGoldenCanon();
					break;
				case "AlignInTable":
					AlignInTable();
					break;
				case "DuplicateLeft":
				case "DuplicateRight":
				case "DuplicateUp":
				case "DuplicateDown":
					Duplicate(id);
					break;
				case "IncreaseDistanceHorizontal":
					// The first flag chooses spreading apart (true) or pulling together (false),
					// the second the horizontal axis (true) or the vertical one; the id is not
					// read inside Distance.
					Distance(id, true, true);
					break;
				case "IncreaseDistanceVertical":
					Distance(id, true, false);
					break;
				case "DecreaseDistanceHorizontal":
					Distance(id, false, true);
					break;
				case "DecreaseDistanceVertical":
					Distance(id, false, false);
					break;
				case "CenterOnTopLeftCorner":
				case "CenterOnTopRightCorner":
				case "CenterOnBottomLeftCorner":
				case "CenterOnBottomRightCorner":
					CenterOnCorner(id);
					break;
				case "MultiplyAndDistribute":
					MultiplyAndDistribute();
					break;
                case "ArrangeCircular":
                    ArrangeCircular();
                    break;
                case "FlipSlide":
                    FlipSlide();
                    break;
			}
		}

        /// <summary>
        /// Opens MultiplyAndDistributeForm for the first shape of the selection. A rotated shape is
        /// refused with an information message, because the worker overload lays out copies with
        /// the shape's raw Left, Top, Width and Height rather than RotatedShape bounds.
        /// </summary>
        private void MultiplyAndDistribute()
        {
            if (!PowerPointHelpers.HasShapeSelection(1, 1, true)) return;
            DocumentWindow wnd = null;
            Selection sel = null;
            ShapeRange shprng = null;
            Shape shp = null;

            try
            {
                wnd = PowerPointHelpers.PptApp.ActiveWindow;
                sel = wnd.Selection;
                shprng = sel.ShapeRange;
                // Only the first shape of the range is used; any other selected shapes are
                // ignored.
                shp = shprng[1];

                if (shp.Rotation != 0)
                {
                    UiHelpers.ShowInformation(ResourceManager.GetString("MultiplyAndDistribute_RotatedShape"), FormLocation.NearCursor);
                    return;
                }

                // The dialog is shown inside Unlock so the range is editable while the worker
                // overload resizes and duplicates the shape; the worker runs only when the dialog
                // returns OK.
                UnlockShapeHelpers.Unlock(shprng, () =>
                {
                    MultiplyAndDistributeForm form = new MultiplyAndDistributeForm();
                    PowerPointHelpers.GlueFormToTaskPane(form);
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        MultiplyAndDistribute(shp, form.MultiplyAndDistributeInfo);
                    }
                });
            }

            /* THE OBJECT MUST NOT BE RELEASED BECAUSE WE REUSE IT EVERYTIME THE FORM IS DISPLAYED WHEN USING PARAMETERIZABLE PRESETS */
            finally
            {
                if (multiplyAndDistributeInfo == null) Marshal.ReleaseComObject(shp);
                Marshal.ReleaseComObject(shprng);
                Marshal.ReleaseComObject(sel);
                Marshal.ReleaseComObject(wnd);
            }
        }

        /// <summary>
        /// Fills a bounding box with info.Count copies of shp: side by side when Direction is
        /// Horizontal, stacked otherwise, with info.Spacing between them. When info.Textboxes is
        /// set it also adds a matching row or column of text boxes. The box comes from targetShp if
        /// one is given, otherwise from the style's drawing area when Layout is DrawingArea,
        /// otherwise from shp itself. A null shp or info returns at once with no changes.
        /// </summary>
        private void MultiplyAndDistribute(Shape shp, MultiplyAndDistributeInfo info, Shape targetShp = null)
        {
            if (shp == null || info == null) return;

            Adjustments adj = null;
            DocumentWindow wnd = null;
            Selection sel = null;
            SlideRange sldrng = null;
            Slide sld = null;
            Shapes shps = null;

            try
            {
                // get adjustment #1 of pentagon and chevron to be applied to the next iterations
                var hasAdjustment = shp.AutoShapeType == MsoAutoShapeType.msoShapePentagon || shp.AutoShapeType == MsoAutoShapeType.msoShapeChevron;
                // offset is the depth of the point or notch in points: adjustment 1 is a fraction
                // of the shape height, so 0.5 on a 40 pt high chevron gives 20. For every other
                // auto shape type offset stays 0, and the offset terms below reduce to plain equal
                // division.
                float offset = 0;
                if (hasAdjustment)
                {
                    adj = shp.Adjustments;
                    offset = adj[1] * shp.Height;
                }

                // define bounding box
                var left = float.MinValue;
                // float.MinValue marks an edge as not yet known. If any of the four edges still
                // has that value after the two sources below, the fallback block sizes the box
                // from the shape.
                var top = float.MinValue;
                var width = float.MinValue;
                var height = float.MinValue;

                // get dynamic style
                var style = StyleManager.GetStyle();

                // get from target shape (supermultiplicator)
                if (targetShp != null)
                {
                    // An explicit target shape takes precedence over both the style and the layout
                    // setting.
                    left = targetShp.Left;
                    top = targetShp.Top;
                    width = targetShp.Width;
                    height = targetShp.Height;
                }

                // get from style
                else if (info.Layout == MultiplyAndDistributeLayout.DrawingArea && style != null && style.DrawingArea != null)
                {
                    // The drawing area is used only when the caller asked for the DrawingArea
                    // layout and the current style defines one; otherwise the edges stay unknown.
                    DrawingArea dr = style.DrawingArea;
                    left = dr.Left;
                    top = dr.Top;
                    width = dr.Width;
                    height = dr.Height;
                }

                // move shape to master position, auto-set new properties
                if (left == float.MinValue || top == float.MinValue || width == float.MinValue || height == float.MinValue)
                {
                    // The fallback writes KeepShapeSize back into info, so the caller's object
                    // changes and the shape is not moved below. Example, horizontal, Count 3,
                    // Spacing 10, shape 100 x 40: width = 3*100 + 2*10 = 320; with Textboxes the
                    // height is 4*40 + 10 = 170, which leaves 3*40 = 120 pt for the text row.
                    info.Layout = MultiplyAndDistributeLayout.KeepShapeSize;
                    left = shp.Left;
                    top = shp.Top;

                    if (info.Direction == MultiplyAndDistributeDirection.Horizontal)
                    {
                        width = shp.Width * info.Count + info.Spacing * (info.Count - 1);
                        height = info.Textboxes ? shp.Height * 4 + info.Spacing : shp.Height;
                    }
                    else
                    {
                        width = info.Textboxes ? shp.Width * 4 + info.Spacing : shp.Width;
                        height = shp.Height * info.Count + info.Spacing * (info.Count - 1);
                    }
                }

                // With a target shape or a drawing area, the original shape becomes the first
                // cell, so it moves to the box's top-left corner.
                if (info.Layout != MultiplyAndDistributeLayout.KeepShapeSize)
                {
                    shp.Left = left;
                    shp.Top = top;
                }

                // create new shapes
                for (int i = 2; i <= info.Count; i++)
                {
                    // Every copy is made from the original shape, so it inherits its format. i is
                    // the 1-based slot in the row or column, and slot 1 is the original. For Count
                    // 1 or less the loop does not run and the original keeps its size.
                    var thisshprng = shp.Duplicate();
                    var thisshp = thisshprng[1];

                    // pentagon, chevron
                    if (hasAdjustment)
                    {
                        // In a horizontal row each copy becomes a chevron even if the original is
                        // a pentagon. Adjustment 1 is copied so that every point has the same
                        // depth.
                        if (info.Direction == MultiplyAndDistributeDirection.Horizontal)
                            thisshp.AutoShapeType = MsoAutoShapeType.msoShapeChevron;

                        var thisadj = thisshp.Adjustments;
                        thisadj[1] = adj[1];
                        Marshal.ReleaseComObject(thisadj);
                    }

                    // horizontal
                    if (info.Direction == MultiplyAndDistributeDirection.Horizontal)
                    {
                        thisshp.Top = top;
                        thisshp.Height = shp.Height;
                        // Each cell width is the box width minus the gaps, divided by Count, with
                        // offset added back because neighbours overlap by it. Example: width 320,
                        // Count 3, Spacing 10, offset 20 gives (320 - 20 - 20)/3 + 20 = 113.33.
                        // The step between lefts is 10 - 20 + 113.33 = 103.33, so slot 3 starts at
                        // left + 206.67 and ends at left + 320.
                        thisshp.Width = (width - (info.Count - 1) * info.Spacing - offset) / info.Count + offset;
                        // The original is resized once, on the first copy, so it matches the
                        // computed cell width.
                        if (i == 2) shp.Width = thisshp.Width;
                        thisshp.Left = left + (i - 1) * (info.Spacing - offset + thisshp.Width);
                    }

                    // vertical
                    else
                    {
                        thisshp.Left = left;
                        thisshp.Width = shp.Width;
                        // Vertical cells ignore offset. Example: height 320, Count 3, Spacing 10
                        // gives (320 - 20)/3 = 100 each, at top, top + 110 and top + 220.
                        thisshp.Height = (height - (info.Count - 1) * info.Spacing) / info.Count;
                        if (i == 2) shp.Height = thisshp.Height;
                        thisshp.Top = top + (i - 1) * (info.Spacing + thisshp.Height);
                    }

                    Marshal.ReleaseComObject(thisshp);
                    Marshal.ReleaseComObject(thisshprng);
                }

                // append textboxes
                if (info.Textboxes)
                {
                    // The text boxes go onto the first slide of the current selection's slide
                    // range.
                    wnd = PowerPointHelpers.PptApp.ActiveWindow;
                    sel = wnd.Selection;
                    sldrng = sel.SlideRange;
                    sld = sldrng[1];
                    shps = sld.Shapes;

                    Shape mastertxt = null;

                    // The first pass creates the master text box and gives it the default text;
                    // later passes duplicate it, so they share its text and format.
                    for (int i = 1; i <= info.Count; i++)
                    {
                        Shape thistxt = null;

                        // master textbox
                        if (mastertxt == null)
                        {
                            thistxt = PowerPointHelpers.AddMasterTextBox(shps);
                            var txtframe = thistxt.TextFrame2;
                            var txtrng = txtframe.TextRange;
                            txtrng.Text = ResourceManager.GetString("MultiplyAndDistribute_DefaultText");
                            Marshal.ReleaseComObject(txtrng);
                            Marshal.ReleaseComObject(txtframe);
                            mastertxt = thistxt;
                        }

                        // copy textbox
                        else
                        {
                            var thistxtrng = mastertxt.Duplicate();
                            thistxt = thistxtrng[1];
                            Marshal.ReleaseComObject(thistxtrng);
                        }

                        // horizontal
                        if (info.Direction == MultiplyAndDistributeDirection.Horizontal)
                        {
                            // Horizontal text boxes start one spacing below the shapes and reach
                            // the bottom of the box. Their width uses the same split as the shapes
                            // but does not add offset back, so under a chevron row they are
                            // narrower than the arrows.
                            thistxt.Top = top + shp.Height + info.Spacing;
                            thistxt.Height = top + height - thistxt.Top;
                            thistxt.Width = (width - (info.Count - 1) * info.Spacing - offset) / info.Count;
                            thistxt.Left = left + (i - 1) * (info.Spacing + thistxt.Width);
                        }

                        // vertical
                        else
                        {
                            // Vertical text boxes start one spacing to the right of the shapes,
                            // reach the right edge of the box, and use the same heights and tops
                            // as the shape cells.
                            thistxt.Left = left + shp.Width + info.Spacing;
                            thistxt.Width = left + width - thistxt.Left;
                            thistxt.Height = (height - (info.Count - 1) * info.Spacing) / info.Count;
                            thistxt.Top = top + (i - 1) * (info.Spacing + thistxt.Height);
                        }

                        // apply preset
                        if (style != null && style.XmlTextBox != null)
                        {
                            // When the style defines a text box preset, it is applied to every
                            // box, the master included.
                            FormatWizard.FormatWizard.ApplyPreset(thistxt, style.XmlTextBox, false);
                        }
                        // The master stays alive for further duplication and is released once
                        // after the loop.
                        if (!ReferenceEquals(mastertxt, thistxt))
                        {
                            Marshal.ReleaseComObject(thistxt);
                        }
                    }

                    if (mastertxt != null)
                    {
                        Marshal.ReleaseComObject(mastertxt);
                    }
                }
            }

            finally
            {
                // Only objects this method acquired are released here; shp and info belong to the
                // caller.
                if (shps != null) Marshal.ReleaseComObject(shps);
                if (sld != null) Marshal.ReleaseComObject(sld);
                if (sldrng != null) Marshal.ReleaseComObject(sldrng);
                if (sel != null) Marshal.ReleaseComObject(sel);
                if (wnd != null) Marshal.ReleaseComObject(wnd);
                if (adj != null) Marshal.ReleaseComObject(adj);
            }
        }

		
		/// <summary>
		/// Centers every selected shape except the last on one corner of the last selected shape's
		/// rotation-aware bounds. Example for CenterOnTopRightCorner: a master with Left 100, Width
		/// 200 and Top 50, and a 40 x 20 shape, give the shape Left 300 - 20 = 280 and Top 50 - 10
		/// = 40.
		/// </summary>
		private void CenterOnCorner(string id)
		{
			if (!PowerPointHelpers.HasShapeSelection(2))
			{
				return;
			}

			// Get the active window and selection
			var pptWindow = PowerPointHelpers.PptApp.ActiveWindow;
			var pptSelection = pptWindow.Selection;

			ShapeRange pptSelectionShapeRange;
			// When the selection is inside a group, the child range is used, so the selected
			// members move rather than the whole group.
			pptSelectionShapeRange = pptSelection.HasChildShapeRange ? pptSelection.ChildShapeRange : pptSelection.ShapeRange;

			UnlockShapeHelpers.Unlock(pptSelectionShapeRange, () =>
			{
				// Get the last selected shape or the only shape if only one is selected
				var masterShape = pptSelectionShapeRange[pptSelectionShapeRange.Count];

				// Get the shape's rotation, left, top, width and height, compensating for any rotation if needed
				var masterRotatedShape = new RotatedShape(masterShape);

				// Perform operation on all other shapes
				for (var i = 1; i < pptSelectionShapeRange.Count; i++)
				{
					// Selected shape
					var shape = pptSelectionShapeRange[i];

					// Get the shape's rotation, left, top, width and height, compensating for any rotation if needed
					var rotatedShape = new RotatedShape(shape);

					switch (id)
					{
						case "CenterOnTopLeftCorner":
							// X center
							rotatedShape.Left = masterRotatedShape.Left - (rotatedShape.Width / 2f);

							// Y center
							rotatedShape.Top = masterRotatedShape.Top - (rotatedShape.Height / 2f);

							break;
						case "CenterOnTopRightCorner":
							// X center
							rotatedShape.Left = masterRotatedShape.Right - (rotatedShape.Width / 2f);

							// Y center
							rotatedShape.Top = masterRotatedShape.Top - (rotatedShape.Height / 2f);

							break;
						case "CenterOnBottomLeftCorner":
							// X center
							rotatedShape.Left = masterRotatedShape.Left - (rotatedShape.Width / 2f);

							// Y center
							rotatedShape.Top = masterRotatedShape.Bottom - (rotatedShape.Height / 2f);

							break;
						case "CenterOnBottomRightCorner":
							// X center
							rotatedShape.Left = masterRotatedShape.Right - (rotatedShape.Width / 2f);

							// Y center
							rotatedShape.Top = masterRotatedShape.Bottom - (rotatedShape.Height / 2f);

							break;
					}

					// Each indexed shape is a separate COM reference and is released inside the
					// loop.
					Marshal.ReleaseComObject(shape);
				}

				// Release main shape
				Marshal.ReleaseComObject(masterShape);
			}
			);

			// Release objects
			Marshal.ReleaseComObject(pptSelectionShapeRange);
			Marshal.ReleaseComObject(pptSelection);
			Marshal.ReleaseComObject(pptWindow);
		}

        /// <summary>
        /// Spreads or tightens the selected shapes along one axis by 0.1 cm per gap, keeping the
        /// middle of the set in place. The i-th shape after sorting moves by i*inc - sub, where sub
        /// is half the total change. Example, three shapes with inc about 2.83 pt: sub = inc, so
        /// the moves are -inc, 0 and +inc when increasing, and the reverse when decreasing.
        /// </summary>
        private void Distance(string id, bool increase, bool horizontal)
        {
            if (!PowerPointHelpers.HasShapeSelection(1))
            {
                return;
            }

            // Get the active window and selection
            var pptWindow = PptApp.ActiveWindow;
            var pptSelection = pptWindow.Selection;

            ShapeRange pptSelectionShapeRange;
            pptSelectionShapeRange = pptSelection.HasChildShapeRange ? pptSelection.ChildShapeRange : pptSelection.ShapeRange;

            UnlockShapeHelpers.Unlock(pptSelectionShapeRange, () =>
            {
                var rotShps = new List<RotatedShape>();
                float min = float.MaxValue;
                float max = float.MinValue;

                for (int i = 1; i <= pptSelectionShapeRange.Count; i++)
                {
                    var rotShp = new RotatedShape(pptSelectionShapeRange[i]);
                    rotShps.Add(rotShp);

                    if (horizontal && rotShp.Left < min)
                    {
                        min = rotShp.Left;
                    }

                    if (!horizontal && rotShp.Top < min)
                    {
                        min = rotShp.Top;
                    }

                    if (horizontal && rotShp.Right > max)
                    {
                        max = rotShp.Right;
                    }

                    if (!horizontal && rotShp.Bottom > max)
                    {
                        max = rotShp.Bottom;
                    }
                }

                var inc = PowerPointHelpers.CentimetersToPoints(0.1f);
                var sub = (rotShps.Count - 1) * inc / 2;

                // Sorting by on-screen position, not selection order, makes the outermost shapes
                // move outward. OrderBy is stable, so ties keep selection order.
                var sorted = rotShps.OrderBy((r) => horizontal ? r.Left : r.Top).ToList();
                for (int i = 0; i < sorted.Count; i++)
                {
                    var r = sorted[i];
                    if (increase)
                    {
                        if (horizontal)
                        {
                            r.Left += i * inc - sub;
                        }
                        else
                        {
                            r.Top += i * inc - sub;
                        }
                    }
                    else
                    {
                        if (horizontal)
                        {
                            r.Left -= i * inc - sub;
                        }
                        else
                        {
                            r.Top -= i * inc - sub;
                        }
                    }

                    // Each shape is released right after its only move.
                    Marshal.ReleaseComObject(r.Shape);
                }
            }
            );

            // Release objects
            Marshal.ReleaseComObject(pptSelectionShapeRange);
            Marshal.ReleaseComObject(pptSelection);
            Marshal.ReleaseComObject(pptWindow);
        }

        /// <summary>
        /// Copies the selection and places the copy 0.4 cm beside it, in the direction named by id.
        /// Several shapes are grouped first so the copy is placed as one block; afterwards the copy
        /// and the original are both ungrouped, and the copy's shapes are left selected. Any
        /// exception ends the command silently.
        /// </summary>
        private void Duplicate(string id)
        {
            // 0.4 cm converted to points, about 11.3 pt, is the gap between the original and the
            // copy.
            var delta = PowerPointHelpers.CentimetersToPoints(0.4f);

            DocumentWindow objWND = null;
            Selection objSEL = null;
            ShapeRange objSRNG = null;
            Shape objSHP = null;
            ShapeRange objDSRNG = null;
            Shape objDSHP = null;
            ShapeRange dObjUSRNG = null;
            bool isGroup;

            try
            {
                objWND = PowerPointHelpers.PptApp.ActiveWindow;
                objSEL = objWND.Selection;
                objSRNG = objSEL.ShapeRange;
                isGroup = false;

                UnlockShapeHelpers.Unlock(objSRNG, () =>
                {
                    // Grouping changes the document, so isGroup records it for the two ungroup
                    // steps below, which restore the separate shapes.
                    if (objSRNG.Count > 1)
                    {
                        objSHP = objSRNG.Group();
                        objSHP.Select(MsoTriState.msoTrue);
                        isGroup = true;
                    }
                    else
                    {
                        objSHP = objSRNG[1];
                    }

                    var rotShp = new RotatedShape(objSHP);

                    objDSRNG = objSHP.Duplicate();
                    objDSHP = objDSRNG[1];

                    // The copy is wrapped separately so that its own rotation-aware size is used
                    // for the left and up placements.
                    var rotDShp = new RotatedShape(objDSHP);

                    // Set the left and top properties of the duplicate shape based on the duplicate direction:
                    switch (id)
                    {
                        case "DuplicateLeft":
                            // Left and up use the copy's size so that it ends one gap before the
                            // original; right and down use the original's size so that the copy
                            // starts one gap after it. Example, DuplicateRight: an original with
                            // Left 100 and Width 80 puts the copy at 100 + 80 + 11.3 = 191.3, with
                            // the same Top.
                            rotDShp.Left = rotShp.Left - rotDShp.Width - delta;
                            rotDShp.Top = rotShp.Top;

                            break;

                        case "DuplicateRight":
                            rotDShp.Left = rotShp.Left + rotShp.Width + delta;
                            rotDShp.Top = rotShp.Top;

                            break;

                        case "DuplicateUp":
                            rotDShp.Left = rotShp.Left;
                            rotDShp.Top = rotShp.Top - rotDShp.Height - delta;

                            break;

                        case "DuplicateDown":
                            rotDShp.Left = rotShp.Left;
                            rotDShp.Top = rotShp.Top + rotShp.Height + delta;

                            break;
                    }

                    if (isGroup)
                    {
                        // The selection is cleared, then the ungrouped copy's shapes are selected
                        // in place of it.
                        objSEL.Unselect();
                        dObjUSRNG = objDSRNG.Ungroup();
                        dObjUSRNG.Select(MsoTriState.msoTrue);
                    }
                    else
                    {
                        objDSRNG.Select(MsoTriState.msoTrue);
                    }
                });

                if (isGroup)
                {
                    // The original group is ungrouped after the unlock callback has finished
                    // creating and placing the copy.
                    objSHP.Ungroup();
                }
            }
            catch
            {
                // Ignore.
                return;
            }
            finally
            {
                if (dObjUSRNG != null) Marshal.ReleaseComObject(dObjUSRNG);
                if (objDSHP != null) Marshal.ReleaseComObject(objDSHP);
                if (objDSRNG != null) Marshal.ReleaseComObject(objDSRNG);
                if (objSHP != null) Marshal.ReleaseComObject(objSHP);
                if (objSRNG != null) Marshal.ReleaseComObject(objSRNG);
                if (objSEL != null) Marshal.ReleaseComObject(objSEL);
                if (objWND != null) Marshal.ReleaseComObject(objWND);
            }
        }

		// Align in table
		private void AlignInTable()
		{
			DocumentWindow objWND = null;
			Selection objSEL = null;
			ShapeRange objSRNG = null;
			Shape objLastShp = null;

			try
			{
				// Get the active window and selection
				objWND = PowerPointHelpers.PptApp.ActiveWindow;
				objSEL = objWND.Selection;
				objSRNG = objSEL.HasChildShapeRange ? objSEL.ChildShapeRange : objSEL.ShapeRange;
				// Only the last selected shape is tested: it must be a table, or a placeholder
				// that contains one.
				objLastShp = objSRNG[objSRNG.Count];
				var valid = false;

				if (objLastShp.Type == MsoShapeType.msoPlaceholder)
				{
					var placeholder = objLastShp.PlaceholderFormat;
					valid = placeholder.ContainedType == MsoShapeType.msoTable;
					Marshal.ReleaseComObject(placeholder);
				}
				else if (objLastShp.Type == MsoShapeType.msoTable)
				{
					valid = true;
				}

				// At least one other shape must be selected as well. Example: two shapes with a
				// table selected last pass; a table alone, or a table selected first, shows the
				// invalid-selection message.
				if (objSRNG.Count > 1 & valid)
				{
					UnlockShapeHelpers.Unlock(objSRNG, () =>
					{
						// Display the dialog box
						var form = new AlignInTableForm();
						PowerPointHelpers.GlueFormToTaskPane(form);
						form.ShowDialog();
						form.Dispose();
					});
				}
				else
				{
					UiHelpers.ShowInformation(ResourceManager.GetString("AlignInTable_InvalidSelection"), FormLocation.NearCursor);
				}
			}
			catch
			{
				// Ignore.
				return;
			}
			finally
			{
				if (objLastShp != null) Marshal.ReleaseComObject(objLastShp);
				if (objSRNG != null) Marshal.ReleaseComObject(objSRNG);
				if (objSEL != null) Marshal.ReleaseComObject(objSEL);
				if (objWND != null) Marshal.ReleaseComObject(objWND);
			}
		}

		// Align in matrix
		private void AlignInMatrix()
		{
			if (!PowerPointHelpers.HasShapeSelection(2))
			{
				return;
			}

			// This Unlock overload takes no shape range. The dialog is disposed once it closes.
			UnlockShapeHelpers.Unlock(() =>
			{
				// Display the dialog box
				var form = new AlignInMatrixForm();
				PowerPointHelpers.GlueFormToTaskPane(form);
				form.ShowDialog();
				form.Dispose();
			});
		}

        /// <summary>
        /// Checks the selection before opening ArrangeCircularForm. A single selected group
        /// containing an oval with the arrangement tag counts as an existing arrangement and is
        /// accepted. Otherwise each selected shape is counted, and a placeholder, table, chart,
        /// diagram or a shape with the checked tag shows a message and ends the command. Without an
        /// existing arrangement at least three counted shapes are needed.
        /// </summary>
        private void ArrangeCircular()
        {
            var isEEObject = false;
            var shapeCount = 0;
            DocumentWindow pptWindow = null;
            Selection pptSelection = null;
            ShapeRange pptSelectionShapeRange = null;
            Shape firstShape = null;

            try
            {
                pptWindow = PowerPointHelpers.PptApp.ActiveWindow;
                pptSelection = pptWindow.Selection;
                pptSelectionShapeRange = pptSelection.ShapeRange;
                firstShape = pptSelectionShapeRange[1];

                if (pptSelectionShapeRange.Count == 1 && firstShape.Type == MsoShapeType.msoGroup)
                {
                    // Group items are scanned from the end, and the scan stops at the first tagged
                    // oval; the finally block still releases that item when break leaves the loop.
                    foreach (Shape shp in Enumerable.Reverse(PowerPointHelpers.GetGroupItems(firstShape)))
                    {
                        Tags tags = null;

                        try
                        {
                            if (shp.AutoShapeType == MsoAutoShapeType.msoShapeOval)
                            {
                                tags = shp.Tags;
                                // A missing tag reads as an empty string, so any non-empty value
                                // marks the oval.
                                if (tags["RENDAVO_ARRANGE_CIRCULAR"] != "")
                                {
                                    isEEObject = true;
                                    break;
                                }
                            }
                        }
                        finally
                        {
                            if (tags != null) Marshal.ReleaseComObject(tags);
                            Marshal.ReleaseComObject(shp);
                        }
                    }
                }
                else
                {
                    foreach (Shape shp in pptSelectionShapeRange)
                    {
                        Tags tags = null;

                        try
                        {
                            tags = shp.Tags;
                            if (shp.Type == MsoShapeType.msoPlaceholder || shp.Type == MsoShapeType.msoTable || shp.Type == MsoShapeType.msoChart || shp.Type == MsoShapeType.msoDiagram || tags["THINKCELLSHAPEDONOTDELETE"] != "")
                            {
                                UiHelpers.ShowInformation(ResourceManager.GetString("ArrangeCircular_InvalidSelection"), FormLocation.NearCursor);
                                // Returning here skips the dialog; the outer finally block still
                                // releases the window, selection, range and first shape.
                                return;
                            }

                            shapeCount++;
                        }
                        finally
                        {
                            if (tags != null) Marshal.ReleaseComObject(tags);
                            Marshal.ReleaseComObject(shp);
                        }
                    }
                }
            }
            catch
            {
                // Ignore.
            }
            finally
            {
                if (firstShape != null) Marshal.ReleaseComObject(firstShape);
                if (pptSelectionShapeRange != null) Marshal.ReleaseComObject(pptSelectionShapeRange);
                if (pptSelection != null) Marshal.ReleaseComObject(pptSelection);
                if (pptWindow != null) Marshal.ReleaseComObject(pptWindow);
            }

            // If an exception cut validation short, shapeCount can be below three, and the count
            // message is shown instead of the dialog.
            if (!isEEObject && shapeCount < 3)
            {
                UiHelpers.ShowInformation(ResourceManager.GetString("ArrangeCircular_InvalidShapeCount"), FormLocation.NearCursor);
                return;
            }

            UnlockShapeHelpers.Unlock(() =>
            {
                using (var form = new ArrangeCircularForm())
                {
                    PowerPointHelpers.GlueFormToTaskPane(form);
                    if (form.ShowDialog() == DialogResult.Cancel)
                    {
                        // On Cancel the built-in Undo command runs, pending window messages are
                        // processed, and then an ungroup and regroup pair runs; a failure of that
                        // pair is ignored.
                        PowerPointHelpers.ExecuteMso("Undo");

                        // Refresh UI.
                        System.Windows.Forms.Application.DoEvents();
                        try
                        {
                            PowerPointHelpers.ExecuteMso("ObjectsUngroup");
                            PowerPointHelpers.ExecuteMso("ObjectsRegroup");
                        }
                        catch { }
                    }
                }
            }
            );
        }

        /// <summary>
        /// Moves each selected shape except the last vertically, so that the free height next to
        /// the last shape is split one third above and two thirds below. Example: last shape Top
        /// 100 and Height 300, shape Height 60: Top = 100 + 240/3 = 180, leaving 80 above and 160
        /// below. Left does not change.
        /// </summary>
        private void AlignInGoldenCanon()
        {
            if (!PowerPointHelpers.HasShapeSelection(2))
            {
                return;
            }

            // Get the active window and selection
            var pptWindow = PowerPointHelpers.PptApp.ActiveWindow;
            var pptSelection = pptWindow.Selection;

            ShapeRange pptSelectionShapeRange;
            pptSelectionShapeRange = pptSelection.HasChildShapeRange ? pptSelection.ChildShapeRange : pptSelection.ShapeRange;

            UnlockShapeHelpers.Unlock(pptSelectionShapeRange, () =>
            {
                // Get the last selected shape or the only shape if only one is selected
                var lastShape = pptSelectionShapeRange[pptSelectionShapeRange.Count];

                // Get the shape's rotation, left, top, width and height, compensating for any rotation if needed
                var lastRotatedShape = new RotatedShape(lastShape);

                // Perform operation on all other shapes
                for (var i = 1; i < pptSelectionShapeRange.Count; i++)
                {
                    // Selected shape
                    var shape = pptSelectionShapeRange[i];

                    // Get the shape's rotation, left, top, width and height, compensating for any rotation if needed
                    var rotatedShape = new RotatedShape(shape);

                    rotatedShape.Top = lastRotatedShape.Top + ((lastRotatedShape.Height - rotatedShape.Height) / 3f);

                    Marshal.ReleaseComObject(shape);
                }

                // Release main shape
                Marshal.ReleaseComObject(lastShape);
            }
            );

            // Release objects
            Marshal.ReleaseComObject(pptSelectionShapeRange);
            Marshal.ReleaseComObject(pptSelection);
            Marshal.ReleaseComObject(pptWindow);
        }

        /// <summary>
        /// Aligns or docks the selection. With two or more shapes and no Ctrl, the last selected
        /// shape is the reference and does not move itself. With one shape, or with Ctrl and a
        /// non-null sender, every selected shape moves against a rectangle: the style's drawing
        /// area, or the whole slide when there is none or the id is a Dock id.
        /// </summary>
        private void Align(string id, object sender)
        {
            if (!PowerPointHelpers.HasShapeSelection(1))
            {
                return;
            }

            // Get the active window and selection
            var pptWindow = PptApp.ActiveWindow;
            var pptSelection = pptWindow.Selection;

            ShapeRange pptSelectionShapeRange;
            pptSelectionShapeRange = pptSelection.HasChildShapeRange ? pptSelection.ChildShapeRange : pptSelection.ShapeRange;

            UnlockShapeHelpers.Unlock(pptSelectionShapeRange, () =>
            {
                // && binds tighter than ||, so this reads: Count == 1, or (sender not null and
                // Ctrl down).
                var useDrawingArea = pptSelectionShapeRange.Count == 1 || sender != null && ShortcutManager.CtrlDown;

                RectangleF masterRect;
                RotatedShape masterRotatedShape;
                if (!useDrawingArea)
                {
                    Shape masterShape = pptSelectionShapeRange[pptSelectionShapeRange.Count];
                    masterRotatedShape = new RotatedShape(masterShape);
                    masterRect = new RectangleF(masterRotatedShape.Left, masterRotatedShape.Top, masterRotatedShape.Width, masterRotatedShape.Height);
                    Marshal.ReleaseComObject(masterShape);
                }
                else
                {
                    	// Docking always uses the slide size.
                    	// So we allow to set the flag by Ctrl-Alt-Click or the shortcut.
                	Style style = StyleManager.GetStyle();
                	// Without a style drawing area, or for any Dock id, the reference is the slide
                	// itself, starting at 0,0.
                	if (style == null || style.DrawingArea == null || id.StartsWith("Dock", StringComparison.Ordinal))
                	{
		                Presentation pptPresentation = PptApp.ActivePresentation;
		                var masterPageSetup = pptPresentation.PageSetup;
		                masterRect = new RectangleF(0, 0, masterPageSetup.SlideWidth, masterPageSetup.SlideHeight);
		                Marshal.ReleaseComObject(masterPageSetup);
		                Marshal.ReleaseComObject(pptPresentation);
                	}
                	else
                	{
				DrawingArea dr = style.DrawingArea;
				masterRect = new RectangleF(dr.Left, dr.Top, dr.Width, dr.Height);
                	}
                }

                int firstIndex = 1;
                // The reference shape is left out of the loop only when it came from the
                // selection; e.g. four shapes without Ctrl move shapes 1 to 3.
                int lastIndex = useDrawingArea ? pptSelectionShapeRange.Count : pptSelectionShapeRange.Count - 1;

                for (int i = firstIndex; i <= lastIndex; i++)
                {
                    // Selected shape
                    Shape shape = pptSelectionShapeRange[i];

                    // Get the shape's rotation, left, top, width and height, compensating for any rotation if needed
                    var rotatedShape = new RotatedShape(shape);

                    if (id.StartsWith("Align", StringComparison.Ordinal))
                    {
                        Align(id, rotatedShape, masterRect);
                    }
                    else if (id.StartsWith("Dock", StringComparison.Ordinal))
                    {
                        if (useDrawingArea)
                        {
                            switch (id)
                            {
                                // Against the slide, docking becomes alignment to the matching
                                // slide edge.
                                case "DockLeft": Align("AlignLeft", rotatedShape, masterRect); break;
                                case "DockRight": Align("AlignRight", rotatedShape, masterRect); break;
                                case "DockUp": Align("AlignTop", rotatedShape, masterRect); break;
                                case "DockDown": Align("AlignBottom", rotatedShape, masterRect); break;
                            }
                        }
                        else
                        {
                            // Against a shape, Dock places the moving shape just outside the
                            // reference.
                            Dock(id, rotatedShape, masterRect);
                        }
                    }

                    Marshal.ReleaseComObject(shape);
                }
            }
            );

            // Release objects
            Marshal.ReleaseComObject(pptSelectionShapeRange);
            Marshal.ReleaseComObject(pptSelection);
            Marshal.ReleaseComObject(pptWindow);
        }

        /// <summary>
        /// Places rshp against the outside of masterRect on one axis and leaves the other
        /// coordinate unchanged. DockLeft puts rshp's left edge on the reference's right edge;
        /// DockRight puts rshp's right edge on the reference's left edge. DockUp and DockDown do
        /// the same vertically with bottom and top. Example, DockRight: a reference Left of 200 and
        /// a shape Width of 50 give Left 150.
        /// </summary>
        private void Dock(string id, RotatedShape rshp, RectangleF masterRect)
        {
            switch (id)
            {
                case "DockLeft":
                    rshp.Left = masterRect.Left + masterRect.Width;
                    break;
                case "DockRight":
                    rshp.Left = masterRect.Left - rshp.Width;
                    break;
                case "DockUp":
                    rshp.Top = masterRect.Top + masterRect.Height;
                    break;
                case "DockDown":
                    rshp.Top = masterRect.Top - rshp.Height;
                    break;
            }
        }

        /// <summary>
        /// Sets one coordinate of rshp from masterRect; an unknown id changes nothing. Example,
        /// AlignCenter: reference Left 100 and Width 200 with a shape Width of 50 give 100 + 100 -
        /// 25 = 175, so both centers sit at 200. Right and Bottom subtract the shape's own size so
        /// its far edge meets the reference's far edge.
        /// </summary>
        private void Align(string id, RotatedShape rshp, RectangleF masterRect)
        {
            switch (id)
            {
                case "AlignLeft":
                    rshp.Left = masterRect.Left;
                    break;
                case "AlignCenter":
                    rshp.Left = masterRect.Left + ((masterRect.Width / 2f) - (rshp.Width / 2f));
                    break;
                case "AlignRight":
                    rshp.Left = masterRect.Left + masterRect.Width - rshp.Width;
                    break;
                case "AlignTop":
                    rshp.Top = masterRect.Top;
                    break;
                case "AlignMiddle":
                    rshp.Top = masterRect.Top + ((masterRect.Height / 2f) - (rshp.Height / 2f));
                    break;
                case "AlignBottom":
                    rshp.Top = masterRect.Top + masterRect.Height - rshp.Height;
                    break;
            }
        }

        /// <summary>
        /// Distributes the selection. With Ctrl and a non-null sender, the shapes are spread inside
        /// the drawing area or the slide with equal gaps, the two outer margins included. Otherwise
        /// PowerPoint's built-in distribute command runs, and a failure shows an information
        /// message.
        /// </summary>
        private void Distribute(string id, object sender)
        {
            if (!PowerPointHelpers.HasShapeSelection(1))
            {
                return;
            }

            // Get the active window and selection
            var pptWindow = PptApp.ActiveWindow;
            var pptSelection = pptWindow.Selection;

            ShapeRange pptSelectionShapeRange;
            pptSelectionShapeRange = pptSelection.HasChildShapeRange ? pptSelection.ChildShapeRange : pptSelection.ShapeRange;

            UnlockShapeHelpers.Unlock(pptSelectionShapeRange, () =>
            {
                // Use the drawing area if CONTROL+ALT is pressed
                if (sender != null && ShortcutManager.CtrlDown)
                {
                    RectangleF masterRect;
                    Style style = StyleManager.GetStyle();
                    if (style == null || style.DrawingArea == null)
                    {
                        Presentation pptPresentation = PptApp.ActivePresentation;
                        var masterPageSetup = pptPresentation.PageSetup;
                        masterRect = new RectangleF(0, 0, masterPageSetup.SlideWidth, masterPageSetup.SlideHeight);
                        Marshal.ReleaseComObject(masterPageSetup);
                        Marshal.ReleaseComObject(pptPresentation);
                    }
                    else
                    {
                        DrawingArea dr = style.DrawingArea;
                        masterRect = new RectangleF(dr.Left, dr.Top, dr.Width, dr.Height);
                    }

                    var rotShps = new List<RotatedShape>();

                    // Any id other than DistributeHorizontally distributes vertically here.
                    bool isHorizontal = id == "DistributeHorizontally";
                    float totalWidth = 0f;
                    float totalHeight = 0f;

                    foreach (Shape shp in pptSelectionShapeRange)
                    {
                        var rotShp = new RotatedShape(shp);
                        rotShps.Add(rotShp);
                        // Both totals are summed, but only the one for the chosen axis is used.
                        totalWidth += rotShp.Width;
                        totalHeight += rotShp.Height;
                    }

                    if (isHorizontal)
                    {
                        // Shapes keep their current on-screen order along the axis, not their
                        // selection order.
                        rotShps = rotShps.OrderBy((s) => s.Left).ToList();
                    }
                    else
                    {
                        rotShps = rotShps.OrderBy((s) => s.Top).ToList();
                    }

                    // Count + 1 gaps share the free space, the outer margins included. Example: an
                    // area 720 wide and three shapes totalling 300 give spaceH = 420/4 = 105; the
                    // first left is area left + 105, and each next left is the previous right +
                    // 105. If the shapes are wider than the area, the gap is negative and they
                    // overlap.
                    float spaceH = (masterRect.Width - totalWidth) / (rotShps.Count + 1);
                    float spaceV = (masterRect.Height - totalHeight) / (rotShps.Count + 1);
                    float curX = masterRect.Left + spaceH;
                    float curY = masterRect.Top + spaceV;

                    for (int i = 0; i < rotShps.Count; i++)
                    {
                        var r = rotShps[i];
                        if (isHorizontal)
                        {
                            r.Left = curX;
                            curX += r.Width + spaceH;
                        }
                        else
                        {
                            r.Top = curY;
                            curY += r.Height + spaceV;
                        }
                    }

                    foreach (var rshp in rotShps)
                    {
                        // The shapes are released only after every move, because the sorted list
                        // holds them until then.
                        Marshal.ReleaseComObject(rshp.Shape);
                    }
                }
                else
                {
                    CommandBars cmdbars = null;

                    try
                    {
                        cmdbars = PowerPointHelpers.PptApp.CommandBars;

                        // Distribute action:
                        switch (id)
                        {
                            case "DistributeHorizontally":
                                cmdbars.ExecuteMso("AlignDistributeHorizontally");
                                break;
                            case "DistributeVertically":
                                cmdbars.ExecuteMso("AlignDistributeVertically");
                                break;
                        }
                    }
                    catch
                    {
                        UiHelpers.ShowInformation(ResourceManager.GetString("Distribute_Error"), FormLocation.NearCursor);
                    }
                    finally
                    {
                        if (cmdbars != null) Marshal.ReleaseComObject(cmdbars);
                    }
                }
            }
            );
            
            // Release objects
            Marshal.ReleaseComObject(pptSelectionShapeRange);
            Marshal.ReleaseComObject(pptSelection);
            Marshal.ReleaseComObject(pptWindow);
        }

        private void SwitchObjects()
        {
            if (!PowerPointHelpers.HasShapeSelection(2))
            {
                return;
            }

            var form = new SwitchObjects();
            PowerPointHelpers.GlueFormToTaskPane(form);
            form.ShowDialog();
            form.Dispose();
        }


		/// <summary>
		/// Exchanges the positions of the selected shapes, each axis optional. hAlign and vAlign
		/// choose what is matched: 1 left or top edges, 2 centers, 3 right or bottom edges; any
		/// other value leaves that axis unchanged. Exactly two shapes trade places directly. Three
		/// or more must form a matrix per GetSelectedShapeMatrix, otherwise a message is shown.
		/// swapZ also exchanges stacking order.
		/// </summary>
		public static void Swap(bool swapX, bool swapY, bool swapZ, int hAlign, int vAlign)
		{
			if (!PowerPointHelpers.HasShapeSelection(2))
			{
				return;
			}

			var pptWindow = PowerPointHelpers.PptApp.ActiveWindow;
			var pptSelection = pptWindow.Selection;
			ShapeRange pptSelectionShapeRange = pptSelection.HasChildShapeRange ? pptSelection.ChildShapeRange : pptSelection.ShapeRange;
			UnlockShapeHelpers.Unlock(pptSelectionShapeRange, () =>
			{
				int shpCount = pptSelectionShapeRange.Count;
				// With exactly two shapes, the first and second in selection order trade places.
				if (shpCount == 2)
				{
					Shape shp1 = pptSelectionShapeRange[1];
					Shape shp2 = pptSelectionShapeRange[2];
					RotatedShape rotShp1 = new RotatedShape(shp1);
					RotatedShape rotShp2 = new RotatedShape(shp2);
					// The first shape's old coordinates are saved because its Left and Top are
					// overwritten before the second shape moves.
					float firstOldLeft = rotShp1.Left;
					float firstOldTop = rotShp1.Top;

					if(swapX)
					{
						if(hAlign==1)
						{
							rotShp1.Left = rotShp2.Left;
							rotShp2.Left = firstOldLeft;
						}
						else if(hAlign==2)
						{
							// Centers are exchanged. Example: shape 1 with Left 0 and Width 100,
							// shape 2 with Left 300 and Width 50. Shape 1 gets 300 + 25 - 50 = 275
							// (center 325, shape 2's old center); shape 2 gets 0 + 50 - 25 = 25
							// (center 50, shape 1's old center).
							rotShp1.Left = rotShp2.Left + 0.5f * rotShp2.Width - 0.5f * rotShp1.Width;
							rotShp2.Left = firstOldLeft + 0.5f * rotShp1.Width - 0.5f * rotShp2.Width;
						}
						else if(hAlign==3)
						{
							// Right edges are exchanged: each shape ends where the other one
							// ended.
							rotShp1.Left = rotShp2.Left + rotShp2.Width - rotShp1.Width;
							rotShp2.Left = firstOldLeft + rotShp1.Width - rotShp2.Width;
						}
					}
					if(swapY)
					{
						if(vAlign==1)
						{
							rotShp1.Top = rotShp2.Top;
							rotShp2.Top = firstOldTop;
						}
						else if(vAlign==2)
						{
							rotShp1.Top = rotShp2.Top + 0.5f * rotShp2.Height - 0.5f * rotShp1.Height;
							rotShp2.Top = firstOldTop + 0.5f * rotShp1.Height - 0.5f * rotShp2.Height;
						}
						else if(vAlign==3)
						{
							rotShp1.Top = rotShp2.Top + rotShp2.Height - rotShp1.Height;
							rotShp2.Top = firstOldTop + rotShp1.Height - rotShp2.Height;
						}
					}
					if(swapZ)
					{
						int shp1Pos = 0, shp2Pos = 0;
						System.Collections.IEnumerable shps;
						// Stacking positions are counted in the collection that holds the shapes:
						// the group's items when the selection is inside a group, the slide's
						// shapes otherwise.
						if (pptSelection.HasChildShapeRange)
						{
							Shape masterShp = pptSelection.ShapeRange[1];
							shps = masterShp.GroupItems;
							Marshal.ReleaseComObject(masterShp);
						}
						else
						{
							shps = pptSelectionShapeRange.Parent.Shapes;
						}
						var i = 1;
						// Positions are 1-based indices in enumeration order, and shapes are
						// matched with ==.
						foreach (Shape shp in shps)
						{
							if (shp == shp1)
							{
								shp1Pos = i;
							}
							else if (shp == shp2)
							{
								shp2Pos = i;
							}
							i++;

							Marshal.ReleaseComObject(shp);
						}

						Marshal.ReleaseComObject(shps);

						if (shp1Pos > 0 && shp2Pos > 0)
						{
							var iterations = Math.Abs(shp1Pos - shp2Pos);

							// Bringing shp1 forward past shp2 also pushes shp2 down one step, so
							// shp2 needs one step fewer. Example: positions 2 and 5 give 3 steps.
							// After shp1 moves forward 3 times it is at 5 and shp2 is at 4; two
							// backward steps bring shp2 to 2.
							if (shp1Pos < shp2Pos)
							{
								for (var j = 1; j <= iterations; j++)
								{
									shp1.ZOrder(MsoZOrderCmd.msoBringForward);
								}

								for (var j = 1; j < iterations; j++)
								{
									shp2.ZOrder(MsoZOrderCmd.msoSendBackward);
								}
							}
							else if (shp1Pos > shp2Pos)
							{
								for (var j = 1; j <= iterations; j++)
								{
									shp1.ZOrder(MsoZOrderCmd.msoSendBackward);
								}

								for (var j = 1; j < iterations; j++)
								{
									shp2.ZOrder(MsoZOrderCmd.msoBringForward);
								}
							}
						}
					}
					Marshal.ReleaseComObject(shp2);
					Marshal.ReleaseComObject(shp1);
				}
				else // If more than two shapes, then test matrixes
				{
					// Matrix case: the original bounds and z positions are stored in the order
					// GetSelectedShapeMatrix returns. The selected shapes that belong to the
					// matrix, taken in selection order, then receive those stored slots one by
					// one: the n-th such shape gets the n-th stored slot.
					var shpsOrigPos = new List<RectangleF>();
					var zOrderPos = new List<int>();
					// A null result stays null and a result without shapes becomes an empty list;
					// both are reported as not matrix-aligned.
					var shps = PowerPointHelpers.GetSelectedShapeMatrix(false)?.OfType<Shape>().ToList();
					if (shps == null || shps.Count == 0)
					{
						UiHelpers.ShowInformation(AlignPositionResource.SwapNotMatrixAligned, FormLocation.NearCursor);
						return;
					}

					foreach (Shape shp in shps)
					{
						var rotShp = new RotatedShape(shp);
						shpsOrigPos.Add(new RectangleF(rotShp.Left, rotShp.Top, rotShp.Width, rotShp.Height));
						// Every z position is recorded before any shape moves in z, so the stored
						// targets reflect the original order.
						zOrderPos.Add(shp.ZOrderPosition);
					}

					int n = 0;
					for (int i = 1; i <= shpCount; i++)
					{
						Shape thisShp = pptSelectionShapeRange[i];
						// Selected shapes not found in the matrix list are skipped and do not
						// advance n.
						if (shps.Contains(thisShp))
						{
							RotatedShape thisRotShp = new RotatedShape(thisShp);
							if(swapX)
							{
								if(hAlign==1)
								{
									thisRotShp.Left = shpsOrigPos[n].Left;
								}
								else if(hAlign==2)
								{
									thisRotShp.Left = shpsOrigPos[n].Left + 0.5f * shpsOrigPos[n].Width - 0.5f * thisRotShp.Width;
								}
								else if(hAlign==3)
								{
									thisRotShp.Left = shpsOrigPos[n].Left + shpsOrigPos[n].Width - thisRotShp.Width;
								}
							}
							if(swapY)
							{
								if(vAlign==1)
								{
									thisRotShp.Top = shpsOrigPos[n].Top;
								}
								else if(vAlign==2)
								{
									thisRotShp.Top = shpsOrigPos[n].Top + 0.5f * shpsOrigPos[n].Height - 0.5f * thisRotShp.Height;
								}
								else if(vAlign==3)
								{
									thisRotShp.Top = shpsOrigPos[n].Top + shpsOrigPos[n].Height - thisRotShp.Height;
								}
							}
							if(swapZ)
							{
								// The current z position is read once, and the shape then moves
								// one level at a time toward its stored position; e.g. from 7 to
								// target 4 it is sent backward three times.
								int zOPos= thisShp.ZOrderPosition;
								int zOOPos = zOrderPos[n];
								int iterations = Math.Abs(zOPos - zOOPos);
								for (var j = 1; j <= iterations; j++)
								{
									if (zOPos < zOOPos)
									{
										thisShp.ZOrder(MsoZOrderCmd.msoBringForward);
									}
									else if (zOPos > zOOPos)
									{
										thisShp.ZOrder(MsoZOrderCmd.msoSendBackward);
									}
								}
							}
							n++;
						}
						Marshal.ReleaseComObject(thisShp);
					}

					foreach (Shape shp in shps)
					{
						Marshal.ReleaseComObject(shp);
					}
				}
			});

			// Cleanup:
			Marshal.ReleaseComObject(pptSelectionShapeRange);
			Marshal.ReleaseComObject(pptSelection);
			Marshal.ReleaseComObject(pptWindow);
		}

		/// <summary>
		/// Chains the selected shapes edge to edge, starting from the last selected shape and
		/// walking back to the first. Each shape is placed against the one handled just before it,
		/// and only one coordinate changes. The side is chosen once, from the first and last
		/// shapes: if the last lies right of (or below) the first, each earlier shape goes to the
		/// left of (or above) its neighbour.
		/// </summary>
		private void Stack(string id)
		{
			if (!PowerPointHelpers.HasShapeSelection(2))
			{
				return;
			}

			// Get the active window and selection
			var pptWindow = PptApp.ActiveWindow;
			var pptSelection = pptWindow.Selection;

			ShapeRange pptSelectionShapeRange;
			pptSelectionShapeRange = pptSelection.HasChildShapeRange ? pptSelection.ChildShapeRange : pptSelection.ShapeRange;

			UnlockShapeHelpers.Unlock(pptSelectionShapeRange, () =>
			{
				// Get the first selected shape.
				Shape firstShape = pptSelectionShapeRange[1];

				// Get the lasy selected shape.
				Shape currentShape = pptSelectionShapeRange[pptSelectionShapeRange.Count];

				// Get the shape's rotation, left, top, width and height, compensating for any rotation if needed
				var firstRotatedShape = new RotatedShape(firstShape);
				var currentRotatedShape = new RotatedShape(currentShape);

				// Get the stack postion:
				var stackRight = currentRotatedShape.Left > firstRotatedShape.Left;
				// Example: a last shape at Left 300 and a first shape at Left 0 give stackRight;
				// an 80 wide shape before the last goes to Left 220, and the shape before that is
				// placed against its left edge.
				var stackBottom = currentRotatedShape.Top > firstRotatedShape.Top;

				// Perform operation on all other shapes
				for (var i = pptSelectionShapeRange.Count - 1; i > 0; i--)
				{
					// Selected shape
					Shape shape = pptSelectionShapeRange[i];

					// Get the shape's rotation, left, top, width and height, compensating for any rotation if needed
					var rotatedShape = new RotatedShape(shape);

					// Stack action:
					switch (id)
					{
						case "StackHorizontally":
							if (stackRight)
							{
								rotatedShape.Left = currentRotatedShape.Left - rotatedShape.Width;
							}
							else
							{
								rotatedShape.Left = currentRotatedShape.Left + currentRotatedShape.Width;
							}

							break;
						case "StackVertically":
							if (stackBottom)
							{
								rotatedShape.Top = currentRotatedShape.Top - rotatedShape.Height;
							}
							else
							{
								rotatedShape.Top = currentRotatedShape.Top + currentRotatedShape.Height;
							}

							break;
					}

					// The previous reference is released, and the shape just placed becomes the
					// reference for the next lower index.
					Marshal.ReleaseComObject(currentShape);
					currentShape = shape;
					currentRotatedShape = rotatedShape;
				}

				// Release main shape
				Marshal.ReleaseComObject(currentShape);
				Marshal.ReleaseComObject(firstShape);
			}
			);

			// Release objects
			Marshal.ReleaseComObject(pptSelectionShapeRange);
			Marshal.ReleaseComObject(pptSelection);
			Marshal.ReleaseComObject(pptWindow);
		}

        /// <summary>
        /// Mirrors the current slide horizontally around its vertical center line. Empty
        /// placeholders that hold an auto shape get temporary text first, and the finally block
        /// removes it again even when flipping fails. Each top-level shape is flipped separately;
        /// an error on one is logged and the loop goes on. Afterwards the selection is cleared and
        /// the slide is selected again.
        /// </summary>
        private void FlipSlide()
        {
            DocumentWindow wnd = null;
            View view = null;
            Slide slide = null;
            Shapes shapes = null;
            Presentation ppt = null;
            PageSetup pptPageSetup = null;
            Selection objSel = null;

            try
            {
                wnd = PowerPointHelpers.PptApp.ActiveWindow;
                view = wnd.View;
                slide = view.Slide;
                slide.Select();
                ppt = PowerPointHelpers.PptApp.ActivePresentation;
                pptPageSetup = ppt.PageSetup;
                // slideCenter is the mirror axis, e.g. 480 pt on a slide 960 pt wide.
                float slideCenter = pptPageSetup.SlideWidth / 2;
                shapes = slide.Shapes;
                FillEmptyPlaceholders(shapes, true);

                foreach (Shape shp in shapes)
                {
                    try
                    {
                        FlipShape(shp, slideCenter);
                    }
                    catch(Exception ex)
                    {
                        UiHelpers.LogError(ex);
                    }
                    finally
                    {
                        Marshal.ReleaseComObject(shp);
                    }
                }

                // The selection is cleared and the slide selected again once every shape has been
                // handled.
                objSel = wnd.Selection;
                objSel.Unselect();
                slide.Select();
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
            finally
            {
                FillEmptyPlaceholders(shapes, false);
                if (objSel != null) Marshal.ReleaseComObject(objSel);
                if (pptPageSetup != null) Marshal.ReleaseComObject(pptPageSetup);
                if (ppt != null) Marshal.ReleaseComObject(ppt);
                if (shapes != null) Marshal.ReleaseComObject(shapes);
                if (slide != null) Marshal.ReleaseComObject(slide);
                if (view != null) Marshal.ReleaseComObject(view);
                if (wnd != null) Marshal.ReleaseComObject(wnd);
            }
        }

        /// <summary>
        /// Mirrors one shape across the vertical line at center. Title, vertical title, subtitle
        /// and center title placeholders return untouched. Other non-group shapes are moved to the
        /// mirrored position: tables get their text direction toggled and their columns reversed,
        /// text shapes are flipped and their text direction toggled, and other shapes are flipped
        /// unless they are charts or graphics. A group moves as one unit only when it is a
        /// recognised timeline or smart element; any other group is handled child by child through
        /// recursion.
        /// </summary>
        private void FlipShape(Shape shp, float center)
        {
            if (shp.Type == MsoShapeType.msoPlaceholder)
            {
                PlaceholderFormat pf = null;

                try
                {
                    pf = shp.PlaceholderFormat;

                    if (pf.Type == PpPlaceholderType.ppPlaceholderTitle || pf.Type == PpPlaceholderType.ppPlaceholderVerticalTitle || pf.Type == PpPlaceholderType.ppPlaceholderSubtitle || pf.Type == PpPlaceholderType.ppPlaceholderCenterTitle)
                    {
                        return;
                    }
                }
                finally
                {
                    // pf is released in the finally block, including on the early return.
                    Marshal.ReleaseComObject(pf);
                }
            }

            if (shp.Type != MsoShapeType.msoGroup)
            {
                // The mirror formula is new Left = 2*center - Left - Width. Example: center 480,
                // Left 100, Width 200 gives 660, so the right edge lands at 860, 100 pt from the
                // slide's right side.
                float spaceWithCenter = shp.Left - center;
                shp.Left = (center - spaceWithCenter) - shp.Width;
            }

            if (shp.Type == MsoShapeType.msoGroup)
            {
                var isEETimeline = false;
                Shape dataShp = null;
                GroupShapes subShps = null;
                Tags tags = null;

                // TIMELINE:
                try
                {
                    subShps = shp.GroupItems;
                    // Looking up an item by this name throws when the group has none, and the
                    // empty catch makes that the normal path for groups that are not timelines.
                    dataShp = subShps["rendavo_timeline_data"];
                    tags = dataShp.Tags;
                    if (tags["rendavo_timeline"].Length > 0)
                    {
                        isEETimeline = true;
                        float spaceWithCenter = shp.Left - center;
                        shp.Left = (center - spaceWithCenter) - shp.Width;
                        // A timeline group moves as one unit; its right-to-left setting is
                        // toggled, its columns are reset, and the timeline is updated and saved.
                        Timeline timeline = new Timeline(shp);
                        timeline.Settings.Rtl = !timeline.Settings.Rtl;
                        timeline.ResetColumnsToRtl();
                        timeline.Update();
                        timeline.Save(true);
                    }

                }
                catch
                {
                }
                finally
                {
                    if (tags != null) Marshal.ReleaseComObject(tags);
                    if (dataShp != null) Marshal.ReleaseComObject(dataShp);
                    if (subShps != null) Marshal.ReleaseComObject(subShps);
                }

                // SMART ELEMENT:
                var isEESmartElement = false;
                tags = null;

                try
                {
                    tags = shp.Tags;
                    // A smart element is recognised by a non-empty tag on the group itself. Only
                    // the percent bar, indicator and evaluation kinds have their direction
                    // toggled; other kinds are only moved.
                    if (tags["rendavo_smart_element"].Length > 0)
                    {
                        isEESmartElement = true;
                        float spaceWithCenter = shp.Left - center;
                        shp.Left = (center - spaceWithCenter) - shp.Width;

                        var se = SmartElements.SmartElements.GetSmartElement(shp);
                        
                        if (se is PercentBarSmartElement pbse)
                        {
                            pbse.RightToLeft = !pbse.RightToLeft;
                            pbse.SaveXml();
                            pbse.UpdateDirection();
                        }

                        else if (se is IndicatorSmartElement ise)
                        {
                            ise.RightToLeft = !ise.RightToLeft;
                            ise.SaveXml();
                            ise.UpdateDirection();
                        }

                        else if(se is EvaluationSmartElement sese)
                        {
                            sese.RightToLeft = !sese.RightToLeft;
                            sese.SaveXml();
                            sese.UpdateDirection();
                        }
                    }
                }
                catch
                {
                }
                finally
                {
                    if (tags != null) Marshal.ReleaseComObject(tags);
                }

                // Only flip sub-shapes if this group is not a known group.
                // For other group, we assume we want to flip each shape independently in order to conserve the group arrangement.
                if (!isEETimeline && !isEESmartElement)
                {
                    // Each child is mirrored against the slide center, not the group's, so every
                    // member moves to its own mirrored spot and the group's bounds follow its
                    // children.
                    foreach (Shape subShp in PowerPointHelpers.GetGroupItems(shp))
                    {
                        FlipShape(subShp, center);
                        Marshal.ReleaseComObject(subShp);
                    }
                }
            }
            else
            {
                // For a table, its smart element is fetched before the cells are touched, and its
                // Reverse call runs after every cell's text direction has been toggled.
                if (shp.HasTable == MsoTriState.msoTrue)
                {
                    // Retrieve the smart element in order to be able to reverse table columns:
                    var tmd = (TableSmartElement)SmartElements.SmartElements.GetSmartElement(shp);

                    Table tbl = null;
                    Columns cols = null;
                    Rows rows = null;

                    try
                    {
                        tbl = shp.Table;
                        cols = tbl.Columns;
                        rows = tbl.Rows;

                        // Reverse sentence direction if needed:
                        for (var j = 1; j <= cols.Count; j++)
                        {
                            for (var k = 1; k <= rows.Count; k++)
                            {
                                Cell cel = null;
                                Shape celShp = null;

                                try
                                {
                                    // Cell takes the row first, then the column. A failing cell is
                                    // skipped, so the remaining cells are still toggled.
                                    cel = tbl.Cell(k, j);
                                    celShp = cel.Shape;
                                    ChangeTextDirection(celShp);
                                }
                                catch
                                {
                                    // Ignore.
                                }
                                finally
                                {
                                    if (celShp != null) Marshal.ReleaseComObject(celShp);
                                    if (cel != null) Marshal.ReleaseComObject(cel);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        UiHelpers.LogError(ex);
                    }
                    finally
                    {
                        if (rows != null) Marshal.ReleaseComObject(rows);
                        if (cols != null) Marshal.ReleaseComObject(cols);
                        if (tbl != null) Marshal.ReleaseComObject(tbl);
                    }

                    tmd.Reverse();
                }
                else if (shp.HasTextFrame == MsoTriState.msoTrue)
                {
                    try
                    {
                        // A failed flip is ignored, so the text direction is still toggled.
                        shp.Flip(MsoFlipCmd.msoFlipHorizontal);
                    }
                    catch
                    {
                        // Ignore.
                    }
                    ChangeTextDirection(shp);
                }
                else if (shp.HasChart != MsoTriState.msoTrue && shp.Type != MsoShapeType.msoGraphic)
                {
                    try
                    {
                        shp.Flip(MsoFlipCmd.msoFlipHorizontal);
                    }
                    catch
                    {
                        // Ignore.
                    }
                }
            }
        }

        /// <summary>
        /// Toggles the paragraph direction of all text in the shape between left-to-right and
        /// right-to-left. Any other direction value, such as mixed, and shapes without text are
        /// left alone. dir is read once, so the second test cannot undo the change made by the
        /// first.
        /// </summary>
        private void ChangeTextDirection(Shape shp)
        {
            TextFrame2 tf = null;
            TextRange2 txt = null;
            ParagraphFormat2 pf = null;

            try
            {
                tf = shp.TextFrame2;

                if (tf.HasText == MsoTriState.msoTrue)
                {
                    txt = tf.TextRange;
                    pf = txt.ParagraphFormat;
                    MsoTextDirection dir = pf.TextDirection;

                    if (dir == MsoTextDirection.msoTextDirectionLeftToRight)
                    {
                        pf.TextDirection = MsoTextDirection.msoTextDirectionRightToLeft;
                    }

                    if (dir == MsoTextDirection.msoTextDirectionRightToLeft)
                    {
                        pf.TextDirection = MsoTextDirection.msoTextDirectionLeftToRight;
                    }
                }
            }
            finally
            {
                if (pf != null) Marshal.ReleaseComObject(pf);
                if (txt != null) Marshal.ReleaseComObject(txt);
                if (tf != null) Marshal.ReleaseComObject(tf);
            }
        }

        /// <summary>
        /// With fill true, writes a pilcrow character into every placeholder that holds an auto
        /// shape and has no text. With fill false, clears any placeholder text equal to exactly
        /// that character. The whole loop sits inside one try with an empty catch, so an error on
        /// one placeholder silently ends processing of the rest.
        /// </summary>
        public void FillEmptyPlaceholders(Shapes shps, bool fill)
        {
            Placeholders phs = null;

            try
            {
                phs = shps.Placeholders;

                foreach (Shape shp in phs)
                {
                    if (shp.HasTextFrame == MsoTriState.msoTrue)
                    {
                        var tframe = shp.TextFrame2;
                        var trange = tframe.TextRange;

                        if (fill)
                        {
                            var placeholder = shp.PlaceholderFormat;
                            if (placeholder.ContainedType == MsoShapeType.msoAutoShape && tframe.HasText == MsoTriState.msoFalse)
                            {
                                trange.Text = "¶";
                            }
                            Marshal.ReleaseComObject(placeholder);
                        }
                        else
                        {
                            if (tframe.HasText == MsoTriState.msoTrue && trange.Text == "¶")
                            {
                                trange.Text = "";
                            }
                        }

                        Marshal.ReleaseComObject(trange);
                        Marshal.ReleaseComObject(tframe);
                    }
                    Marshal.ReleaseComObject(shp);
                }
            }
            catch
            {
            }
            finally
            {
                if (phs != null) Marshal.ReleaseComObject(phs);
            }
        }
	}
}
