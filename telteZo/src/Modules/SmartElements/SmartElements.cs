/*
 * Watches PowerPoint window, presentation and selection events and opens an editing form for the
 * single kind of smart element found in the current selection. The first window activation or
 * opened presentation subscribes CommandBars.OnUpdate, and each update compares the live table
 * options and style against the table element held by the open form. A selection change closes any
 * open form, builds elements from shape tags and shape kinds through GetSmartElements and
 * GetSmartElement, and opens the form type of those elements. The static handlers share the open
 * form, the last table style id, and the last selection type and shape id. GetSmartElementXml
 * reads element definitions from the style's XML file first and then from the customization copy.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;
using MsoTriState = Microsoft.Office.Core.MsoTriState;
using Eppip = Microsoft.Office.Interop.PowerPoint;
using Eppipl = Microsoft.Office.Interop.PowerPoint;
using Eppis = Microsoft.Office.Interop.PowerPoint;

//--------------------------------------------------------------------------------------------------

namespace telteZo.Modules.SmartElements
{
	using Presentation = Microsoft.Office.Interop.PowerPoint.Presentation;
	public class SmartElements : Module
	{
		public const string SMARTELEMENTS_XML = "SmartElements.xml";

		/// <summary>
		/// Set once CommandBars.OnUpdate has been subscribed, so repeated window and presentation
		/// events don't attach the handler again.
		/// </summary>
		private static bool initialized;

		/// <summary>
		/// Form shown for the current selection, or null when none is open; it is closed and
		/// replaced on every selection change that isn't skipped.
		/// </summary>
		private static Forms.ISmartElementsForm                   form;
		/// <summary>
		/// Kept in a static field rather than a local, so the object that the OnUpdate handler is
		/// attached to stays reachable.
		/// </summary>
		private static Microsoft.Office.Core.CommandBars          cmdbars;
		/// <summary>
		/// Style id of the table last seen. GetSmartElement sets it when it builds a table element,
		/// and CommandBars_OnUpdate compares against it to detect a style change.
		/// </summary>
		private static string                                     tableStyleId;
		/// <summary>
		/// Together with shapeId, remembers the previous selection so that repeated text selections
		/// in the same shape can be skipped; shapeId is 0 unless exactly one shape was selected.
		/// </summary>
		private static Microsoft.Office.Interop.PowerPoint.PpSelectionType selectionType;
		private static int                                        shapeId;

		//--------------------------------------------------------------------------------------------------

		public SmartElements()
		{
			// The handlers are static, so every constructed instance adds one more subscription to
			// the same application events.
			Helpers.PowerPointHelpers.PptApp.WindowActivate        += PptApp_WindowActivate;
			Helpers.PowerPointHelpers.PptApp.PresentationOpen      += PptApp_PresentationOpen;
			Helpers.PowerPointHelpers.PptApp.WindowSelectionChange += PptApp_WindowSelectionChange;
		}

		/// <summary>
		/// Subscribes CommandBars.OnUpdate once, when PowerPoint has a window.
		/// </summary>
		private static void CommandBarsOnUpdateEvent()
		{
			if (initialized) { return; }

			// The command bars are read only once a window or presentation event has fired, never
			// in the constructor.
			cmdbars = Helpers.PowerPointHelpers.PptApp.CommandBars;
			cmdbars.OnUpdate += CommandBars_OnUpdate;
			initialized = true;
		}

		//--------------------------------------------------------------------------------------------------

		private static void PptApp_WindowActivate(Presentation Pres, DocumentWindow Wn)
		{
			CommandBarsOnUpdateEvent();
		}

		//--------------------------------------------------------------------------------------------------

		public static void PptApp_PresentationOpen(Presentation Pres)
		{
			CommandBarsOnUpdateEvent();
		}

		//--------------------------------------------------------------------------------------------------

		private static void CommandBars_OnUpdate()
		{
			// Only the first element of the open form is examined, and only when it is a table
			// element.
			if (form != null && form.SmartElements.Count > 0)
			{
				Elements.SmartElement se = form.SmartElements[0];

				if (se is Elements.TableSmartElement ts)
				{
					Eppipl.Table table = null;
					Eppis.TableStyle tableStyle = null;

					try
					{
						// Skipped while ts.Updating is true, so a redraw already in progress is
						// not started again from this event.
						if (se.Shape != null && se.Shape.HasTable == MsoTriState.msoTrue && !ts.Updating && ts.Table != null)
						{
							table      = se.Shape.Table;
							tableStyle = table.Style;

							// When this is true, the form gets the styled setters that take a row
							// or column count; otherwise it gets the NoStyle setters that take the
							// bare flag.
							bool haveStyle = Styles.StyleManager.GetStyle(false) != null && ts.Layout != null && ts.Layout.Id != "none";

							// The style was changed in PowerPoint: the new id is recorded, the
							// table is redrawn in style when a style applies, and its standard
							// cell state is captured again before UndoFix.
							if (tableStyleId != tableStyle.Id)
							{
								tableStyleId = tableStyle.Id;

								if (haveStyle)
								{
									ts.Update(Elements.Redraw.InStyle);
								}
								ts.GetCellsStandard(null);

								Helpers.PowerPointHelpers.UndoFix();
							}

							if (haveStyle)
							{
								// At most one mismatch is pushed to the form per update. For
								// example, if the header row was switched on in PowerPoint
								// (FirstRow true, TopRows 0), SetTopRows(1) runs and the later
								// checks wait for the next update. Each handled mismatch calls
								// ClearColorStandard.
								if      ((table.FirstRow && ts.Table.TopRows == 0)    || (!table.FirstRow && ts.Table.TopRows > 0))      { ((Forms.TableSmartElementsBar)form).SetTopRows(table.FirstRow ? 1 : 0);       ts.ClearColorStandard(); }
								else if ((table.LastRow  && ts.Table.BottomRows == 0) || (!table.LastRow && ts.Table.BottomRows > 0))     { ((Forms.TableSmartElementsBar)form).SetBottomRows(table.LastRow ? 1 : 0);     ts.ClearColorStandard(); }
								else if ((table.FirstCol && ts.Table.LeftColumns == 0) || (!table.FirstCol && ts.Table.LeftColumns > 0))  { ((Forms.TableSmartElementsBar)form).SetLeftColumns(table.FirstCol ? 1 : 0);   ts.ClearColorStandard(); }
								else if ((table.LastCol  && ts.Table.RightColumns == 0) || (!table.LastCol && ts.Table.RightColumns > 0)) { ((Forms.TableSmartElementsBar)form).SetRightColumns(table.LastCol ? 1 : 0);   ts.ClearColorStandard(); }
								else if (table.HorizBanding != ts.Table.BandedRows)                                                       { ((Forms.TableSmartElementsBar)form).SetBandedRows(table.HorizBanding);        ts.ClearColorStandard(); }
								else if (table.VertBanding  != ts.Table.BandedColumns)                                                    { ((Forms.TableSmartElementsBar)form).SetBandedColumns(table.VertBanding);      ts.ClearColorStandard(); }
								else if (!ts.IsStandardSize(table))
								{
									// All flags agree but the table no longer has its standard
									// size, so it is fully redrawn and its cell state captured
									// again.
									ts.Update(Elements.Redraw.All);
									ts.GetCellsStandard(null);

									Helpers.PowerPointHelpers.UndoFix();
								}
							}
							else
							{
								// The same order of checks without a style: the form receives the
								// flags themselves instead of counts.
								if      ((table.FirstRow && ts.Table.TopRows == 0)     || (!table.FirstRow && ts.Table.TopRows > 0))      { ((Forms.TableSmartElementsBar)form).SetTopRowsNoStyle(table.FirstRow);       ts.ClearColorStandard(); }
								else if ((table.LastRow  && ts.Table.BottomRows == 0)  || (!table.LastRow && ts.Table.BottomRows > 0))    { ((Forms.TableSmartElementsBar)form).SetBottomRowsNoStyle(table.LastRow);     ts.ClearColorStandard(); }
								else if ((table.FirstCol && ts.Table.LeftColumns == 0) || (!table.FirstCol && ts.Table.LeftColumns > 0))  { ((Forms.TableSmartElementsBar)form).SetLeftColumnsNoStyle(table.FirstCol);   ts.ClearColorStandard(); }
								else if ((table.LastCol  && ts.Table.RightColumns == 0) || (!table.LastCol && ts.Table.RightColumns > 0)) { ((Forms.TableSmartElementsBar)form).SetRightColumnsNoStyle(table.LastCol);   ts.ClearColorStandard(); }
								else if (table.HorizBanding != ts.Table.BandedRows)
								{
									((Forms.TableSmartElementsBar)form).SetBandedRows(table.HorizBanding);
									ts.ClearColorStandard();
								}
								else if (table.VertBanding != ts.Table.BandedColumns)
								{
									((Forms.TableSmartElementsBar)form).SetBandedColumns(table.VertBanding);
									ts.ClearColorStandard();
								}
							}
						}
					}
					catch (Exception ex)
					{
						// Failures are only logged, because this runs on every command bar update.
						Helpers.UiHelpers.LogError(ex);
					}
					finally
					{
						// Release happens in finally, so the COM references are dropped even when
						// a property read throws.
						if (tableStyle != null) { Marshal.ReleaseComObject(tableStyle); }
						if (table      != null) { Marshal.ReleaseComObject(table); }
					}
				}
			}
		}

		//--------------------------------------------------------------------------------------------------

		public override void Execute(string id, object sender, string tag)
		{
			// Execute does nothing without an active presentation.
			if (!Helpers.PowerPointHelpers.HasActivePresentation(true, true))
			{
				return;
			}

			DocumentWindow docWindow = null;
			View           view      = null;
			Eppipl.Slide   slide     = null;

			try
			{
				docWindow = Helpers.PowerPointHelpers.PptApp.ActiveWindow;
				// The slide sorter view has no single current slide, so nothing happens there.
				if (docWindow.ViewType == PpViewType.ppViewSlideSorter) { return; }

				view  = docWindow.View;
				slide = view.Slide;
			}
			catch { }
			finally
			{
				// After this release, slide is only tested for null, as a sign that a view with a
				// current slide was found.
				if (slide     != null) { Marshal.ReleaseComObject(slide); }
				if (view      != null) { Marshal.ReleaseComObject(view); }
				if (docWindow != null) { Marshal.ReleaseComObject(docWindow); }
			}

			if (slide != null)
			{
				try
				{
					// Creates the element type named after id, for example id "HarveyBall" gives
					// telteZo.Modules.SmartElements.Elements.HarveyBallSmartElement from this
					// assembly, and disposes it at once. If the type can't be created, a "not
					// configured" message is shown near the cursor.
					Elements.SmartElement seTemp = (Elements.SmartElement) Activator.CreateInstance(null, $"telteZo.Modules.SmartElements.Elements.{id}SmartElement").Unwrap();
					seTemp.Dispose();
				}
				catch
				{
					Helpers.UiHelpers.ShowInformation(ResourceManager.GetString("SmartElementNotConfigured"), Helpers.FormLocation.NearCursor, false);
				}
			}
		}

		//--------------------------------------------------------------------------------------------------

		private static void PptApp_WindowSelectionChange(Selection Sel)
		{
			// Selection changes are ignored while PowerPoint isn't visible.
			if (!Helpers.PowerPointHelpers.IsVisible)
			{
				return;
			}

			try
			{
				// Selection changes are also ignored while PowerPoint's top-level window isn't in
				// the foreground. If this check throws, processing simply continues.
				if (Helpers.WindowHelpers.GetForegroundWindow() != Helpers.PowerPointHelpers.GetTopLevelPowerPointHWND(Helpers.PowerPointHelpers.PptApp.HWND))
				{
					return;
				}
			}
			catch
			{
				/* We don't care if it fails */
			}

			DocumentWindow docWindow = null;
			Pane           pane = null;
			ShapeRange     shpRange = null;
			Eppip.Shape    shp = null;

			try
			{
				// The old values are saved before the static fields are overwritten, so the fields
				// describe the new selection even when the method returns early.
				int   shapeIdOld   = shapeId;
				shapeId            = 0;

				PpSelectionType selectionTypeOld = selectionType;
				selectionType      = Sel.Type;

				docWindow = Helpers.PowerPointHelpers.PptApp.ActiveWindow;
				pane = docWindow.ActivePane;

				if (pane.ViewType != PpViewType.ppViewNotesPage)
				{
					if (Sel.Type == PpSelectionType.ppSelectionShapes || Sel.Type == PpSelectionType.ppSelectionText)
					{
						shpRange = (Sel.HasChildShapeRange) ? Sel.ChildShapeRange : Sel.ShapeRange;

						if (shpRange.Count == 1)
						{
							shp     = shpRange[1];
							shapeId = shp.Id;

							// A repeated text selection in the same shape keeps the current form
							// open.
							if (shapeId == shapeIdOld && selectionType == selectionTypeOld && selectionType == PpSelectionType.ppSelectionText)
							{
								return;
							}

							// Reselecting the table already shown by a table form keeps that form
							// open. Returning here still runs the finally releases.
							if (shp.HasTable == MsoTriState.msoTrue &&
							    form != null &&
							    form.SmartElements.Count > 0 &&
							    form.SmartElements[0] is Elements.TableSmartElement &&
							    form.SmartElements[0].Shape == shp)
							{
								return;
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				Helpers.UiHelpers.LogError(ex);
			}
			finally
			{
				if (shp      != null) { Marshal.ReleaseComObject(shp); }
				if (shpRange != null) { Marshal.ReleaseComObject(shpRange); }
				if (pane     != null) { Marshal.ReleaseComObject(pane); }
				if (docWindow   != null) { Marshal.ReleaseComObject(docWindow); }
			}

			// Every other case closes the current form, and form is set to null even if Close
			// throws.
			if (form != null)
			{
				try
				{
					form.Close();
				}
				catch (Exception ex)
				{
					Helpers.UiHelpers.LogError(ex);
				}
				finally
				{
					form = null;
				}
			}

			shpRange = null;

			try
			{
				// Sel is read again for a fresh shape range, because the first range was released
				// above.
				if (Sel != null && (Sel.Type == PpSelectionType.ppSelectionShapes || Sel.Type == PpSelectionType.ppSelectionText))
				{
					shpRange = (Sel.HasChildShapeRange) ? Sel.ChildShapeRange : Sel.ShapeRange;

					List<Elements.SmartElement> seList = GetSmartElements(shpRange);
					List<Type> seTypes = seList.Select(s => s.GetType()).Distinct().ToList();

					// A form opens only when every element found has the same type, and a table
					// form only when at most one shape is selected. Elements that aren't handed to
					// a form are disposed.
					if (seTypes.Count() == 1)
					{
						if (seTypes[0].Name != "TableSmartElement" || shpRange.Count <= 1)
						{
							try
							{
								// The form type comes from the first element and receives the
								// whole list. If creating or showing the form fails, all elements
								// are disposed.
								form = Activator.CreateInstance(seList[0].FormType) as Forms.ISmartElementsForm;
								form.SmartElements = seList;
								form.Show(Helpers.PowerPointHelpers.IWin32Window());
							}
							catch (Exception ex)
							{
								Helpers.UiHelpers.LogError(ex);

								foreach (Elements.SmartElement seTemp in seList)
								{
									seTemp.Dispose();
								}

								form = null;
							}
						}
						else
						{
							foreach (Elements.SmartElement seTemp in seList)
							{
								seTemp.Dispose();
							}
						}
					}
					else
					{
						foreach (Elements.SmartElement seTemp in seList)
						{
							seTemp.Dispose();
						}
					}
				}
			}
			catch (COMException ex)
			{
				// This one COM error code is not logged; all others are.
				if (ex.ErrorCode != -2147188160)
				{
					Helpers.UiHelpers.LogError(ex);
				}
			}
			catch (Exception ex)
			{
				Helpers.UiHelpers.LogError(ex);
			}
			finally
			{
				if (shpRange != null) { Marshal.ReleaseComObject(shpRange); }
			}
		}

		//--------------------------------------------------------------------------------------------------

		public static Elements.SmartElement GetSmartElement(Eppip.Shape shp)
		{
			// If reading the tags fails, typeId stays null and the shape-kind checks below decide.
			Eppip.Tags tags   = null;
			string     typeId = null;

			try
			{
				tags   = shp.Tags;
				typeId = tags["rendavo_smart_element"];
			}
			catch { }
			finally
			{
				if (tags != null) { Marshal.ReleaseComObject(tags); }
			}

			// A "None" tag makes the shape no smart element at all.
			if (typeId == "None") { return null; }

			try
			{
				// A NumberBall tag is accepted on any shape; the other tagged kinds are only built
				// from groups.
				if (typeId == "NumberBall")
				{
					return new Elements.NumberBallSmartElement(shp);
				}
				if (shp.Type == MsoShapeType.msoGroup)
				{
					if (typeId == "Evaluation")
					{
						return new Elements.EvaluationSmartElement(shp);
					}
					if (typeId == "Check")
					{
						return new Elements.CheckSmartElement(shp);
					}
					if (typeId == "Indicator")
					{
						return new Elements.IndicatorSmartElement(shp);
					}
					if (typeId == "HarveyBall")
					{
						return new Elements.HarveyBallSmartElement(shp);
					}
					if (typeId == "PercentBar")
					{
						return new Elements.PercentBarSmartElement(shp);
					}
					if (typeId == "Thermometer")
					{
						return new Elements.ThermometerSmartElement(shp);
					}
					if (typeId == "TrafficLight")
					{
						return new Elements.TrafficLightSmartElement(shp);
					}
					if (typeId == "Map")
					{
						return new Elements.MapSmartElement(shp);
					}
					else
					{
						// For untagged or unknown groups, at most the first ten items are checked
						// for a non-blank RENDAVO_MAPWIZARD_ID tag. A group of 25 shapes with the
						// tag only on item 12 is not treated as a map.
						bool isMap = false;
						Eppip.GroupShapes grpShapes = null;

						try
						{
							grpShapes = shp.GroupItems;
							for (int i = 1; i <= Math.Min(grpShapes.Count, 10); i++)
							{
								Eppip.Shape grpItem     = grpShapes[i];
								Eppip.Tags  grpItemTags = grpItem.Tags;

								isMap = !string.IsNullOrWhiteSpace(grpItemTags["RENDAVO_MAPWIZARD_ID"]);

								Marshal.ReleaseComObject(grpItemTags);
								Marshal.ReleaseComObject(grpItem);

								if (isMap) { break; }
							}
						}
						catch {}
						finally
						{
							if (grpShapes != null) { Marshal.ReleaseComObject(grpShapes); }
						}

						if (isMap)
						{
							return new Elements.MapSmartElement(shp);
						}
					}
				}
				else
				{
					// Table elements can be switched off by a setting. The style id recorded here
					// is the baseline that CommandBars_OnUpdate compares against.
					if (shp.HasTable == MsoTriState.msoTrue && !Core.Settings.Read("smartElementsDeactivateForTables", false))
					{
						Eppipl.Table  tableTemp = shp.Table;
						Eppis.TableStyle styleTemp = tableTemp.Style;

						tableStyleId = styleTemp.Id;

						Marshal.ReleaseComObject(styleTemp);
						Marshal.ReleaseComObject(tableTemp);

						return new Elements.TableSmartElement(shp);
					}
					else if (Helpers.PowerPointHelpers.IsPentagonHeader(shp))
					{
						// A pentagon header is repaired but yields no element, so null is
						// returned.
						Helpers.PowerPointHelpers.FixPentagonHeader(shp);
					}
					else if (!Core.Settings.Read("smartElementsDeactivateForShapes", false))
					{
						if (Helpers.PowerPointHelpers.IsElbowConnector(shp))
						{
							return new Elements.ElbowConnectorSmartElement(shp);
						}
						else if (Helpers.PowerPointHelpers.IsRoundedRectangle(shp))
						{
							return new Elements.RoundedRectangleSmartElement(shp);
						}
						else if (Helpers.PowerPointHelpers.IsBlockArrow(shp) && Styles.StyleManager.GetStyle(false) != null)
						{
							return new Elements.BlockArrowSmartElement(shp);
						}
						else if (Helpers.PowerPointHelpers.IsProcessArrow(shp))
						{
							// A pentagon process arrow also has its matching header repaired
							// before the element is built.
							if (shp.AutoShapeType == MsoAutoShapeType.msoShapePentagon)
							{
								Eppip.Shape header = Helpers.PowerPointHelpers.FindPentagonHeader(shp);

								if (header != null)
								{
									Helpers.PowerPointHelpers.FixPentagonHeader(header);
									Marshal.ReleaseComObject(header);
								}
							}

							return new Elements.ProcessArrowSmartElement(shp);
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Errors while building an element are logged, and the shape then yields null.
				Helpers.UiHelpers.LogError(ex);
			}

			return null;
		}
		//--------------------------------------------------------------------------------------------------

		public static List<Elements.SmartElement> GetSmartElements(System.Collections.IEnumerable shapes)
		{
			List<Elements.SmartElement> seList = new List<Elements.SmartElement>();

			try
			{
				// Shapes that produce an element stay referenced through that element, and every
				// other object is released at once. An exception ends the loop but keeps the
				// elements already found.
				foreach (object o in shapes)
				{
					if (o is Eppip.Shape shpTemp)
					{
						Elements.SmartElement se = GetSmartElement(shpTemp);
						if (se != null)
						{
							seList.Add(se);
						}
						else
						{
							Marshal.ReleaseComObject(shpTemp);
						}
					}
					else
					{
						Marshal.ReleaseComObject(o);
					}
				}
			}
			catch (Exception ex)
			{
				Helpers.UiHelpers.LogError(ex);
			}

			return seList;
		}

		//--------------------------------------------------------------------------------------------------

		public static XmlElement GetSmartElementXml(string id)
		{
			// Looks in the XML file of the current style first; if that file lacks the id, it
			// falls back to the customization copy.
			Helpers.SafeXmlDocument xDoc = Helpers.FileHelpers.LoadXmlDocumentInCurrentStyle(SMARTELEMENTS_XML);

			if (xDoc != null)
			{
				XmlElement xResult = GetSmartElementXml(xDoc, id);
				if (xResult != null) { return xResult; }

				string customizationPath = Core.Paths.Customization + SMARTELEMENTS_XML;
				// The customization file is read again only when the style lookup didn't already
				// load that same path.
				if (xDoc.Path != customizationPath)
				{
					xDoc = Helpers.FileHelpers.LoadXmlDocument(customizationPath);
					if (xDoc != null)
					{
						return GetSmartElementXml(xDoc, id);
					}
				}
			}

			return null;
		}

		//--------------------------------------------------------------------------------------------------

		private static XmlElement GetSmartElementXml(Helpers.SafeXmlDocument xDoc, string id)
		{
			// When several entries for id carry a layoutPattern, the first whose regular
			// expression matches the active slide's layout name wins. For example, a pattern
			// "^Title" matches a layout named "Title Only".
			XmlNodeList xNodes = xDoc.SelectNodes(string.Format("/rendavo/smartelements/smartelement[@id='{0}' and @layoutPattern]", id));

			if (xNodes.Count > 1)
			{
				DocumentWindow docWindow = null;
				View view = null;
				Eppipl.Slide slide = null;
				dynamic layout = null;

				try
				{
					docWindow = Helpers.PowerPointHelpers.PptApp.ActiveWindow;
					view = docWindow.View;
					slide = view.Slide;
					layout = slide.CustomLayout;

					foreach (XmlElement xElement in xNodes)
					{
						// If reading the window, slide or layout throws, the loop is abandoned and
						// the plain lookup below is used.
						if (System.Text.RegularExpressions.Regex.IsMatch(layout.Name, xElement.GetAttribute("layoutPattern")))
						{
							return xElement;
						}
					}
				}
				catch { }
				finally
				{
					if (layout != null) { Marshal.ReleaseComObject(layout); }
					if (slide != null) { Marshal.ReleaseComObject(slide); }
					if (view != null) { Marshal.ReleaseComObject(view); }
					if (docWindow != null) { Marshal.ReleaseComObject(docWindow); }
				}
			}

			// Fallback: the first entry with this id, whether it has a layoutPattern or not, or
			// null if there is none.
			return xDoc.SelectSingleNode(string.Format("/rendavo/smartelements/smartelement[@id='{0}']", id)) as XmlElement;
		}

		//--------------------------------------------------------------------------------------------------
	}
}
