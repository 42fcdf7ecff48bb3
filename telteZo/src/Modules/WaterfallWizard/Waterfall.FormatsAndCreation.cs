/*
 * Formats the named text shapes that sit beside a PowerPoint waterfall chart and builds a new
 * waterfall chart from the style's Waterfall.xml. Each label method finds a shape by a
 * "rendavo_wf_lbl_" name plus an index, rewrites its text or font through TextFrame2, and writes
 * the resulting markup back into the waterfall XML so that the XML and the slide stay in step.
 * CreateWaterfall copies the style XML into XmlDocument, keeps one layout, and calls ReadXml
 * before CreateAxis, SetLabelsVisible and CreateData, which read Layout, XmlDocument and pptCht.
 * Every COM wrapper taken from PowerPoint is released explicitly, mostly in finally blocks.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using DevExpress.Utils;
using telteZo.Helpers;
using telteZo.Styles;
using telteZo.Resources;
using Microsoft.Office.Interop.PowerPoint;
using System.Linq;
using Microsoft.Office.Core;
using telteZo.Modules.WaterfallWizard.Exceptions;
using Point = System.Drawing.Point;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using TextFrame2 = Microsoft.Office.Interop.PowerPoint.TextFrame2;
using LineFormat = Microsoft.Office.Interop.PowerPoint.LineFormat;
using ColorFormat = Microsoft.Office.Interop.PowerPoint.ColorFormat;
using _Slide = Microsoft.Office.Interop.PowerPoint.Slide;

namespace telteZo.Modules.WaterfallWizard
{
	public partial class Waterfall
	{
		/// <summary>
		/// Modifies the text in the total label
		/// </summary>
		/// <param name="j"></param>
		/// <param name="xColumn"></param>
		/// <param name="tp"></param>
		public void SetTotalLabel(int j, XmlElement xColumn, TextProperty tp)
		{
			// When no shape with this name is found, the method does nothing, and the totalLabel
			// attribute is left as it was.
			Shape shapeTotalLabel = GetShape("rendavo_wf_lbl_total_" + j.ToString(), false);
			if (shapeTotalLabel != null)
			{
				// The size comes from the column's totalLabelFontSize attribute, and 10 is passed
				// to ParseFloat as the fallback value.
				float fontSize = FileHelpers.ParseFloat(xColumn.GetAttribute("totalLabelFontSize"), 10);
				TextFrame2 textFrame2 = null;
				TextRange2 txtRange = null;
				Font2 font2 = null;
				try
				{
					textFrame2 = shapeTotalLabel.TextFrame2;
					txtRange = textFrame2.TextRange;
					string txt = xColumn.GetAttribute("totalLabel");
					// The old text is cleared first so that the pasted markup replaces it instead
					// of being added to it.
					txtRange.Delete();
					// FormatText strips any b/i/u tags and wraps the text again according to tp,
					// and the XML is updated with that markup before the paste.
					txt = FormatText(txt, tp);
					xColumn.SetAttribute("totalLabel", txt);
					HtmlHelpers.PasteHtmlToShape(txt, txtRange);
					font2 = txtRange.Font;
					// The size is set after the paste so that it applies to the newly pasted runs,
					// and it is only written when it differs.
					if (font2.Size != fontSize) font2.Size = fontSize;
				}
				catch (Exception ex)
				{
					// Errors are logged and not rethrown, so the caller carries on with the next
					// label.
					UiHelpers.LogError(ex);
				}
				finally
				{
					// Each wrapper is released here, whether the try block succeeded or not, so
					// the add-in holds no reference to these PowerPoint objects after the call.
					if (txtRange != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(txtRange);
					if (textFrame2 != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(textFrame2);
					if (font2 != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(font2);
				}
				// The shape is released last, after the objects that were taken from it.
				if (shapeTotalLabel != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(shapeTotalLabel);
			}
		}

		/// <summary>
		/// Changes the format of the total label given the current and we set the text
		/// </summary>
		/// <param name="j"></param>
		/// <param name="xColumn"></param>
		/// <param name="decSep"></param>
		/// <param name="iScale"></param>
		/// <param name="decAbs"></param>
		public void SetTotalLabelFormat(
											int j,
											XmlElement xColumn,
											string decSep,
											int iScale,
											string decAbs
										)
		{
			Shape shapeTotalLabel = GetShape("rendavo_wf_lbl_total_" + j.ToString(), false);
			if (shapeTotalLabel != null)
			{
				TextFrame2 textFrame2 = null;
				TextRange2 txtRange = null;
				Font2 font2 = null;
				try
				{

					textFrame2 = shapeTotalLabel.TextFrame2;
					txtRange = textFrame2.TextRange;

                    string text = txtRange.Text;
					// After the clear, the number is formatted by GeScaleText. j is 1-based, so
					// column 1 reads index 0, and when total[0] is -1 the value shown is
					// sumtotal[0] instead of currents[0].
					txtRange.Delete();

					//as per format setting, it changes scale and delimiters
					text = GeScaleText(
										total[j - 1] == -1 ? sumtotal[j - 1] : currents[j - 1],
										iScale,
										decAbs,
										decSep
										);

					string txt = xColumn.GetAttribute("totalLabel");
					// When the stored label contains a "<block>" marker, the stored label and the
					// new number are passed to GetProtectedLabelText and its result is used;
					// otherwise the formatted number becomes the whole label.
					if(txt.IndexOf("<block>")>=0)
                    {
						text = WaterfallHelpers.GetProtectedLabelText(txt, text);
                    }
					// The XML is written before the paste, so it holds the new text even if the
					// paste fails.
					xColumn.SetAttribute("totalLabel", text);

					HtmlHelpers.PasteHtmlToShape(text, txtRange);
				}
				catch (Exception ex)
				{
					UiHelpers.LogError(ex);
				}
				finally
				{
					if (txtRange != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(txtRange);
					if (textFrame2 != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(textFrame2);
					if (font2 != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(font2);

				}
				if (shapeTotalLabel != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(shapeTotalLabel);
			}
		}

		/// <summary>
		/// Sets the Label (label of a category of a bar in the chart)
		/// </summary>
		/// <param name="col"></param>
		/// <param name="xColumn"></param>
		/// <param name="tp"></param>
		/// <param name="fontSize"></param>
		/// <param name="selectionProperty"></param>
		public void SetAxisLabelFormat(
										int col,
										XmlElement xColumn,
										TextProperty tp,
										float fontSize,
										SelectionProperty selectionProperty
									)
		{
			// Header shapes are the category labels under each column and are found by the 1-based
			// column number.
			Shape shapeLabelHeader = GetShape("rendavo_wf_lbl_header_" + col.ToString(), false);
			if (shapeLabelHeader != null)
			{
				TextFrame2 textFrame2 = null;
				TextRange2 txtRange = null;
				Font2 font2 = null;
				try
				{

					textFrame2 = shapeLabelHeader.TextFrame2;
					txtRange = textFrame2.TextRange;
					// TextRange.Text holds only the plain characters, so earlier styling is
					// dropped and only the styles in tp are applied by FormatText.
					string txt = txtRange.Text;
					txtRange.Delete();
					txt = FormatText(txt, tp);
					// The font size is applied after the paste, and only when the size itself is
					// what changed.
					if (selectionProperty == SelectionProperty.FontSize)
					{
						// float.ToString uses the current culture, so 10.5 can be stored as "10,5"
						// under a culture that uses a comma as the decimal separator.
						xColumn.SetAttribute("fontSize", fontSize.ToString());
					}
					// The label attribute stores the tagged text, for example "<b>Sales</b>" when
					// tp.Bold is set.
					xColumn.SetAttribute("label", txt);

					HtmlHelpers.PasteHtmlToShape(txt, txtRange);
					if (selectionProperty == SelectionProperty.FontSize)
					{
						font2 = txtRange.Font;
						font2.Size = fontSize;
					}
				}
				catch (Exception ex)
				{
					UiHelpers.LogError(ex);
				}
				finally
				{
					if (font2 != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(font2);
					if (txtRange != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(txtRange);
					if (textFrame2 != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(textFrame2);
				}
				if (shapeLabelHeader != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(shapeLabelHeader);
			}
		}

		/// <summary>
		/// Sets the Axis (labels of the axis values in the chart)
		/// </summary>
		/// <param name="index"></param>
		/// <param name="tp"></param>
		/// <param name="fontSize"></param>
		/// <param name="selectionProperty"></param>
		public void SetValueAxisLabelFormat( int index, TextProperty tp, float fontSize,SelectionProperty selectionProperty)
		{
			// Value-axis labels are separate shapes numbered by index, and only their font is
			// changed here, not their text.
			Shape shape = GetShape("rendavo_wf_lbl_axisvalue_" + index.ToString(), false);
			if (shape != null)
			{
				TextFrame2 textFrame2 = null;
				TextRange2 txtRange = null;
				Font2 font2 = null;
				try
				{

					textFrame2 = shape.TextFrame2;
					txtRange = textFrame2.TextRange;

					font2 = txtRange.Font;
					// A FontSize selection changes only the size; any other selection reapplies
					// all three of bold, italic and underline from tp.
					if (selectionProperty == SelectionProperty.FontSize)
					{
						if (font2.Size != fontSize) font2.Size = fontSize;
					}
					else
					{
						MsoTriState bval = tp.Bold ? MsoTriState.msoTrue : MsoTriState.msoFalse;
						if (font2.Bold != bval) font2.Bold = bval;
						MsoTriState ival = tp.Italic ? MsoTriState.msoTrue : MsoTriState.msoFalse;
						if (font2.Italic != ival) font2.Italic = ival;
						// True maps to a single underline and false to no underline; this property
						// is written even when it already has that value.
						MsoTextUnderlineType uval = tp.Underline ? MsoTextUnderlineType.msoUnderlineSingleLine : MsoTextUnderlineType.msoNoUnderline;
						font2.UnderlineStyle = uval;
					}
				}
				catch (Exception ex)
				{
					UiHelpers.LogError(ex);
				}
				finally
				{
					if (font2 != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(font2);
					if (txtRange != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(txtRange);
					if (textFrame2 != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(textFrame2);

				}
				if (shape != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
			}
		}

		/// <summary>
		/// Sets the Label (label of a bar in the chart)
		/// </summary>
		/// <param name="chartPoint"></param>
		/// <param name="xPoint"></param>
		/// <param name="tp"></param>
		public void SetLabelFormat( Point chartPoint, XmlElement xPoint, TextProperty tp = null )
		{
			string value = xPoint.GetAttribute("value");
			// A point whose value equals the MinValueString marker gets no label, and no shape
			// lookup is made for it.
			if (value == WaterfallHelpers.MinValueString()) return;
			Shape shapeLabel = GetShape( GetLabelNameForChartPoint(chartPoint), false);
			if (shapeLabel != null)
			{
				XmlElement xData = (XmlElement)((XmlElement)XmlDocument.SelectSingleNode("/rendavo/waterfall")).SelectSingleNode("data");
				double iValue = Convert.ToDouble(value);
				// Y is the 1-based column, so the share is taken from that column's sum. For
				// example, a value of 25 in a column whose sumtotal is 200 gives 12.5; a sum of 0
				// gives Infinity or NaN and not an exception.
				double percentage = Convert.ToDouble(iValue) / sumtotal[chartPoint.Y - 1] * 100;
				string txt = GetLabelTextPlusFormatted(xPoint, GetLabelText(xPoint), iValue, percentage, Layout.xChartLabels, Layout.xLabelsFormat, xData, 0, true);
				// The font size is read from the point before the try block, and it is applied
				// after the paste.
				float fontSize = GetChartLabelFontSize(xPoint);
				TextFrame2 textFrame2 = null;
				TextRange2 txtRange = null;
				ParagraphFormat2 parFormat = null;
				Font2 font2 = null;
				try
				{
					// When the computed text is empty, the shape keeps its current text and the
					// point's label attribute is not changed.
					if (!string.IsNullOrEmpty(txt))
					{
						textFrame2 = shapeLabel.TextFrame2;
						txtRange = textFrame2.TextRange;
						txtRange.Delete();
						// tp is optional; when it is null, the text from GetLabelTextPlusFormatted
						// is pasted without re-tagging.
						if( tp != null) txt = FormatText(txt, tp);
						xPoint.SetAttribute("label", txt);
						HtmlHelpers.PasteHtmlToShape(txt, txtRange);
						font2 = txtRange.Font;
						if (font2.Size != fontSize) font2.Size = fontSize;
					}
				}
				catch (Exception ex)
				{
					UiHelpers.LogError(ex);
				}
				finally
				{
					if (txtRange != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(txtRange);
					if (textFrame2 != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(textFrame2);
					if (font2 != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(font2);
					if (parFormat != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(parFormat);
				}
			}
			// The shape is released outside the if block; the null check covers the case where
			// GetShape found nothing.
			if (shapeLabel != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(shapeLabel);
		}

		/// <summary>
		/// Sets the characteristics of a line
		/// </summary>
		/// <param name="lf"></param>
		private void SetLineStandard( LineFormat lf )
		{
			// Sets a 1-point solid black line, and the ColorFormat wrapper is released as soon as
			// its colour is set.
			lf.Weight = 1f;
			ColorFormat color = lf.ForeColor;
			color.RGB = ColorHelpers.ToRgb( Color.Black );
			System.Runtime.InteropServices.Marshal.ReleaseComObject(color);
			lf.DashStyle = MsoLineDashStyle.msoLineSolid;
		}

		/// <summary>
		/// Appends to the given string the proper flags for markup language if tp has the proper values
		/// </summary>
		public string FormatText(string txt, TextProperty tp)
		{
			// All six b/i/u tags are removed first, so calling this again on its own output does
			// not nest the tags. Only these exact lowercase forms without attributes are stripped.
			string iTxt = txt;
			iTxt = iTxt.Replace("<b>","");
			iTxt = iTxt.Replace("</b>", "");
			iTxt = iTxt.Replace("<i>", "");
			iTxt = iTxt.Replace("</i>", "");
			iTxt = iTxt.Replace("<u>", "");
			iTxt = iTxt.Replace("</u>", "");
			// The wrapping order leaves bold innermost and underline outermost. For example,
			// "Sales" with all three set gives "<u><i><b>Sales</b></i></u>", and "<b>Sales</b>"
			// with only italic set gives "<i>Sales</i>".
			if( tp.Bold )
			{
				iTxt = "<b>" + iTxt + "</b>";
			}
			if (tp.Italic)
			{
				iTxt = "<i>" + iTxt + "</i>";
			}
			if (tp.Underline)
			{
				iTxt = "<u>" + iTxt + "</u>";
			}
			return iTxt;
		}

		/// <summary>
		/// attends the properties of txt string and applies them to text
		/// </summary>
		/// <param name="txt"></param>
		/// <param name="text"></param>
		/// <returns></returns>
		public string FormatText(string txt, string text)
		{
			// Only the presence of an opening tag anywhere in txt is checked. For example, txt
			// "<u>Total</u>" with text "5" gives "<u>5</u>"; text itself is not stripped first.
			bool isBold = txt.Contains("<b>");
			bool isItalic = txt.Contains("<i>");
			bool isUnderline = txt.Contains("<u>");
			if (isBold)
			{
				text = "<b>" + text + "</b>";
			}
			if( isItalic)
			{
				text = "<i>" + text + "</i>";
			}
			if (isUnderline)
			{
				text = "<u>" + text + "</u>";
			}
			return text;
		}

		/// <summary>
		/// Returns the highest contrast between black and white given a color
		/// </summary>
		/// <param name="iColor"></param>
		/// <returns></returns>
		public Color ContrastColor(Color iColor)
		{
			// Weighted brightness is computed with the 0.299, 0.587 and 0.114 channel weights and
			// scaled to 0–1. Yellow (255,255,0) gives about 0.886 and black text; navy (0,0,128)
			// gives about 0.057 and white text; exactly 0.5 gives white.
			int d = (((0.299 * iColor.R) + (0.587 * iColor.G) + (0.114 * iColor.B)) / 255) > 0.5 ? 0 : 255;
			return d == 255 ? Color.White : Color.Black;
		}

		/// <summary>
		/// Creates the waterfall; releases the references to an existing waterfall if any
		/// </summary>
		/// <param name="chartBuild"></param>
		public void CreateWaterfall(ChartBuild chartBuild = ChartBuild.Up)
		{

			// The build direction is kept both in the field and, further down, in the chartBuild
			// attribute of the XML.
			this.chartBuild = chartBuild;
			chartType = ChartType.Column;

			// Only the wrappers for the previous chart are released and the fields are cleared;
			// the earlier chart shape itself stays on its slide.
			if (pptCht != null)
			{
				System.Runtime.InteropServices.Marshal.ReleaseComObject(pptCht);
			}
			if (Shape != null)
			{
				System.Runtime.InteropServices.Marshal.ReleaseComObject(Shape);
			}
			Shape = null;
			pptCht = null;

			PresentationStyle = StyleManager.GetOrSelectStyle();
			XmlDocumentInPresentationStyle = FileHelpers.LoadXmlDocumentInStyle(PresentationStyle, "Waterfall.xml");

			// A style without Waterfall.xml stops the method here, before anything is added to a
			// slide.
			if(XmlDocumentInPresentationStyle == null) throw new WaterfallNotConfiguredException();

			XmlDocument = new SafeXmlDocument();
			// The style's root is deep-imported into a new document, so later edits change this
			// chart's XML and not the loaded style document.
			XmlDocument.AppendChild(XmlDocument.ImportNode(XmlDocumentInPresentationStyle.DocumentElement, true));

			if (XmlDocument == null)
				throw new Exception("Error getting XmlDocument");


			XmlElement xWaterfall = (XmlElement)XmlDocument.SelectSingleNode("/rendavo/waterfall");
			
			// Without a waterfall element the method returns without adding a chart, even though
			// the fields were already cleared above.
			if (xWaterfall != null)
			{
			
				xWaterfall.SetAttribute("chartBuild", ((int)chartBuild).ToString());
			
				string id = xWaterfall.GetAttribute("layoutId");
				XmlElement xLayout = (XmlElement)XmlDocument.SelectSingleNode("/rendavo/layouts/layout[@id='" + id + "']");
				XmlNodeList xLayouts = XmlDocument.SelectNodes("/rendavo/layouts/layout");
				// When a layout matches layoutId, every other layout is removed, so exactly the
				// chosen one remains.
				if (xLayout != null)
				{
					foreach (XmlElement xChildLayout in xLayouts)
					{
						if (xChildLayout.GetAttribute("id") != id)
						{
							xChildLayout.ParentNode.RemoveChild(xChildLayout);
						}
					}
				}
				else
				{
					// With no match, the loop runs backward from the end down to index 1, so only
					// the first layout is kept. For example, with three layouts it removes indices
					// 2 and 1; with zero or one layout it removes nothing.
					for(int c=xLayouts.Count-1; c > 0; c--)
					{
						XmlElement xChildLayout = (XmlElement)xLayouts[c];
						xChildLayout.ParentNode.RemoveChild(xChildLayout);

					}

				}
			}
			else return;


			Style = PresentationStyle;

			// ReadXml runs after the pruning, so it sees at most the one layout that was kept.
			ReadXml();

			DocumentWindow pptWindow = null;
			Selection pptSel = null;
			SlideRange pptSlides = null;
			_Slide pptSlide = null;
			Shapes pptShapes = null;
			Tags tags = null;
			try
			{
				pptWindow = PowerPointHelpers.PptApp.ActiveWindow;
				pptSel = pptWindow.Selection;
				pptSlides = pptSel.SlideRange;
				// COM collections are 1-based, so this is the first slide in the selection.
				// Without a selected slide the call throws, the error is logged below, and no
				// chart is added.
				pptSlide = pptSlides[1];

				// These positions and sizes are in points and are used only when the style has no
				// DrawingArea.
				float left = 30, top = 100, width = 400, height = 350;
				DrawingArea drawingArea = StyleManager.GetStyle(false).DrawingArea;
				if (drawingArea != null)
				{
					left = drawingArea.Left;
					top = drawingArea.Top;
					width = drawingArea.Width;
					height = drawingArea.Height;
				}

				pptShapes = pptSlide.Shapes;
				Shape = pptShapes.AddChart(XlChartType.xlColumnStacked, left, top, width, height);
				// The shape name is how the chart is found later, and the label shapes use the
				// same rendavo_wf_ prefix.
				Shape.Name = "rendavo_waterfall";
				pptCht = Shape.Chart;
				pptCht.ChartStyle = 1;
				pptCht.HasLegend = false;

				// When the XML has no axes element, one is created with axis children of type 1
				// and 2 before the axes are configured.
				XmlElement xAxes = (XmlElement)xWaterfall.SelectSingleNode("axes");
				if (xAxes == null)
				{
					xAxes = XmlDocument.CreateElement("axes");
					xWaterfall.AppendChild(xAxes);
					for (int i = 1; i <= 2; i++)
					{
						XmlElement xAxis = XmlDocument.CreateElement("axis");
						xAxis.SetAttribute("type", i.ToString());
						xAxes.AppendChild(xAxis);
					}
				}
				// Each call returns the axis's visible flag from the layout, and the flags are
				// stored below as tickLabels "1" or "0".
				bool showCategoryTicks = CreateAxis(AxisType.Category);
				bool showValueTicks = CreateAxis(AxisType.Values);
				CreateGridlines();

				SetLabelsVisible();

				// The data is created before MajorUnit and MinimumScale are read, so the recorded
				// automatic values reflect the data.
				CreateData(chartBuild);
				
				Axes axes = pptCht.Axes(Type.Missing, XlAxisGroup.xlPrimary);
				Axis valueAxis = axes.Item(XlAxisType.xlValue, XlAxisGroup.xlPrimary);

				XmlElement axisType = GetAxis(AxisType.Values);
				axisType.SetAttribute("majorUnitAuto", valueAxis.MajorUnit.ToString());
				axisType.SetAttribute("minimumScaleAuto", valueAxis.MinimumScale.ToString());
				axisType.SetAttribute("tickLabels", showValueTicks ? "1" : "0");

				axisType = GetAxis(AxisType.Category);
				axisType.SetAttribute("tickLabels", showCategoryTicks ? "1" : "0");
				
				System.Runtime.InteropServices.Marshal.ReleaseComObject(valueAxis);
				System.Runtime.InteropServices.Marshal.ReleaseComObject(axes);

				tags = Shape.Tags;
				// The tag holds the whole XML, including the attributes written by the steps
				// above, and it is added before the legend step.
				tags.Add("rendavo_waterfall", XmlDocument.OuterXml);

				if (FileHelpers.ParseBool(Layout.xLegend.GetAttribute("visible"), false))
				{
					// When the layout has no legend position, 3 is passed to ParseInt as the
					// fallback.
					LegendPosition legendPosition = (LegendPosition)FileHelpers.ParseInt(Layout.xLegend.GetAttribute("position"), 3);
					CreateLegend(legendPosition,1,1);
				}
			}
			catch( Exception ex )
			{
				// A failure part-way through is logged, and any chart shape already added stays on
				// the slide.
				UiHelpers.LogError(ex);

			}
			finally
			{
				// Wrappers are released in the reverse of the order in which they were taken.
				if (tags != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(tags);
				if (pptShapes != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(pptShapes);
				if (pptSlide != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(pptSlide);
				if (pptSlides != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(pptSlides);
				if (pptSel != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(pptSel);
				if (pptWindow != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(pptWindow);

			}
		}

		/// <summary>
		/// Sets the effects of the axes in chart
		/// </summary>
		/// <param name="axisType"></param>
		/// <returns></returns>
		public bool CreateAxis(AxisType axisType)
		{
			// This value is returned even when an exception is swallowed below, so a failure
			// before it is read from the layout reports the axis as visible.
			bool showTicks = true;
			Axes axes = null;
			Axis axis = null;
			ChartFormat chartFormat = null;
			LineFormat lineFormat = null;
			Microsoft.Office.Interop.PowerPoint.Gridlines gridlines = null;
			ChartFormat gridChartFormat = null;
			LineFormat gridlinesLineFormat = null;

			try
			{
				XmlElement xWaterfall = (XmlElement)XmlDocument.SelectSingleNode("/rendavo/waterfall");

				XmlElement xAxis = GetAxis( axisType );

				axes = pptCht.Axes(Type.Missing, XlAxisGroup.xlPrimary);
				axis = axisType == AxisType.Category ? axes.Item(XlAxisType.xlCategory, XlAxisGroup.xlPrimary) : axes.Item(XlAxisType.xlValue, XlAxisGroup.xlPrimary);

				string txt = "";
				int majorTickMarks = 3;
				int minorTickMarks = 1;
				XmlElement xTitleFont = null;
				XmlElement xTitle = null;

				XmlElement xAxisStyle = axisType == AxisType.Category ? Layout.xAxisCategory : Layout.xAxisValues;
				// The layout's visible flag controls the axis line, the tick marks and whether the
				// matching label shapes are deleted.
				showTicks = FileHelpers.ParseBool(xAxisStyle.GetAttribute("visible"), true);
				majorTickMarks = FileHelpers.ParseInt(xAxisStyle.GetAttribute("tickmarksMajor"), 3);
				minorTickMarks = FileHelpers.ParseInt(xAxisStyle.GetAttribute("tickmarksMinor"), 1);

				XmlElement xFont = axisType == AxisType.Category ? Layout.xAxisCategoryFont : Layout.xAxisValuesFont;
				XmlElement xTitleData = axisType == AxisType.Category ? Layout.xAxisCategoryTitle : Layout.xAxisValuesTitle;
				txt = xTitleData.HasAttribute("text") ? XmlHelpers.GetAttributeInCurrentCulture(xTitleData, "text") : "";
				// When the layout gives no title text, the AxisTitleDefault resource string is
				// used instead.
				if (string.IsNullOrEmpty(txt))
				{
					txt = WaterfallHelpers.FormatText(resources.GetString("AxisTitleDefault"), xTitle);
				}
				bool showTitle = xTitleData.HasAttribute("visible") ? FileHelpers.ParseBool(xTitleData.GetAttribute("visible"), true) : true;
				axis.HasTitle = showTitle;

				TickLabels tickLabels = axis.TickLabels;
				ChartFont chartFont = tickLabels.Font;
				WaterfallHelpers.FormatFont(chartFont, xFont, Shape);
				// The native tick labels are made transparent here and given no position below;
				// the visible labels are the separate header and axisvalue shapes that the label
				// methods format.
				chartFont.Color = Color.Transparent;
				if (axisType == AxisType.Category)
				{
					XmlNodeList nodes = xWaterfall.SelectNodes("columns/column");
					// Each column label is reduced to plain text and re-tagged with the bold,
					// italic and underline state of the tick-label font, where any Underline value
					// above 0 counts as underlined. Each column's fontSize is taken from the
					// layout font's size attribute.
					for (int i = 1; i <= nodes.Count; i++)
					{
						XmlElement xColumn = nodes[i - 1] as XmlElement;
						string txt2 = HtmlHelpers.HtmlToPlainText(xColumn.GetAttribute("label"));
						txt2 = FormatText(txt2, new TextProperty(txt2, chartFont.Bold, chartFont.Italic, (int)chartFont.Underline > 0));
						xColumn.SetAttribute("label", txt2);
						xColumn.SetAttribute("fontSize", xFont.GetAttribute("size"));
					}
				}
				else
				{
					//delete data/@decimalsPercent and decimalsAbsolute
					XmlElement xData = (XmlElement)xWaterfall.SelectSingleNode("data");
					if (xData != null)
					{
						// For the value axis, the decimal-place attributes are removed from the
						// data element.
						xData.RemoveAttribute("decimalsAbsolute");
						xData.RemoveAttribute("decimalsPercent");
					}
				}
				System.Runtime.InteropServices.Marshal.ReleaseComObject(chartFont);
				System.Runtime.InteropServices.Marshal.ReleaseComObject(tickLabels);

				if (axis.HasTitle)
				{

					xTitleFont = axisType == AxisType.Category ? Layout.xAxisCategoryTitleFont : Layout.xAxisValuesTitleFont;
					AxisTitle axisTitle = axis.AxisTitle;
					axisTitle.Text = txt;
					ChartFont axisTitleFont = axisTitle.Font;
					WaterfallHelpers.FormatFont(axisTitleFont, xTitleFont, Shape);
					System.Runtime.InteropServices.Marshal.ReleaseComObject(axisTitleFont);
					System.Runtime.InteropServices.Marshal.ReleaseComObject(axisTitle);
					// The stored title carries the markup that WaterfallHelpers.FormatText builds
					// from the title font element.
					txt = WaterfallHelpers.FormatText(txt, xTitleFont);
					xAxis.SetAttribute("title", txt);

				}
				chartFormat = axis.Format;
				lineFormat = chartFormat.Line;

				axis.TickLabelPosition = XlTickLabelPosition.xlTickLabelPositionNone;

				if ( showTicks)
				{
					lineFormat.Visible = MsoTriState.msoTrue;
					// Only values 2 to 4 are cast to XlTickMark (inside, outside and cross); any
					// other value gives none. The defaults of 3 for major and 1 for minor
					// therefore give outside major marks and no minor marks.
					axis.MajorTickMark = majorTickMarks > 1 && majorTickMarks < 5 ? (XlTickMark)majorTickMarks : XlTickMark.xlTickMarkNone;
					axis.MinorTickMark = minorTickMarks > 1 && minorTickMarks < 5 ? (XlTickMark)minorTickMarks : XlTickMark.xlTickMarkNone;
				}
				else
				{
					lineFormat.Visible = MsoTriState.msoFalse;
					axis.MajorTickMark = XlTickMark.xlTickMarkNone;
					if (axisType == AxisType.Category)
						this.DeleteChartShapes("rendavo_wf_lbl_header_", false);
					else
						this.DeleteChartShapes("rendavo_wf_lbl_axisvalue_", false);
				}

				// Both gridline sets are switched on and each of their lines is then made
				// invisible.
				axis.HasMajorGridlines = true;
				axis.HasMinorGridlines = true;
				if (axis.HasMajorGridlines && axis.MajorGridlines != null)
				{
					gridlines = axis.MajorGridlines;
					gridChartFormat = gridlines.Format;
					gridlinesLineFormat = gridChartFormat.Line;
					gridlinesLineFormat.Visible = MsoTriState.msoFalse;
					// These wrappers are released inside the block and the variables are
					// cleared, so the finally block does not release them again.
					System.Runtime.InteropServices.Marshal.ReleaseComObject(gridlinesLineFormat);
					System.Runtime.InteropServices.Marshal.ReleaseComObject(gridChartFormat);
					System.Runtime.InteropServices.Marshal.ReleaseComObject(gridlines);
					gridlinesLineFormat = null;
					gridChartFormat = null;
					gridlines = null;
				}
				if (axis.HasMinorGridlines && axis.MinorGridlines != null)
				{
					gridlines = axis.MinorGridlines;
					gridChartFormat = gridlines.Format;
					gridlinesLineFormat = gridChartFormat.Line;
					gridlinesLineFormat.Visible = MsoTriState.msoFalse;
					System.Runtime.InteropServices.Marshal.ReleaseComObject(gridlinesLineFormat);
					System.Runtime.InteropServices.Marshal.ReleaseComObject(gridChartFormat);
					System.Runtime.InteropServices.Marshal.ReleaseComObject(gridlines);
					gridlinesLineFormat = null;
					gridChartFormat = null;
					gridlines = null;
				}
			}
			catch
			{
			}
			finally
			{
				if (gridlinesLineFormat != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(gridlinesLineFormat);
				if (gridChartFormat != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(gridChartFormat);
				if (gridlines != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(gridlines);
				if (lineFormat != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(lineFormat);
				if (chartFormat != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(chartFormat);
				if (axis != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(axis);
				if (axes != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(axes);
			}
			// The flag is returned even if an exception was swallowed part-way through, so the
			// caller cannot tell whether the axis was fully configured.
			return showTicks;
		}

		/// <summary>
		/// If the layout specify not to show label, sets this behaviour for current waterfall
		/// </summary>
		public void SetLabelsVisible()
		{
			// Both flags are true by default, and the method only ever writes "0" values, so a
			// visible setting leaves any existing attribute unchanged.
			bool chartLabelsVisible = FileHelpers.ParseBool(Layout.xChartLabels.GetAttribute("visible"), true);
			bool totalLabelsVisible = FileHelpers.ParseBool(Layout.xTotalLabels.GetAttribute("visible"), true);
			XmlElement xWaterfall = (XmlElement)XmlDocument.SelectSingleNode("/rendavo/waterfall");
			if (!chartLabelsVisible)
			{
				// The data element is created when it is missing, so the flag always has a place
				// to be stored.
				XmlElement xData = (XmlElement)xWaterfall.SelectSingleNode("data");
				if (xData == null)
				{
					xData = XmlDocument.CreateElement("data");
					xWaterfall.AppendChild(xData);
				}
				if (!chartLabelsVisible)
				{
					xData.SetAttribute("chartLabelsVisible", "0");
				}
			}
			if (!totalLabelsVisible)
			{
				// The columns element is created in the same way when it is missing.
				XmlElement xColumns = (XmlElement)xWaterfall.SelectSingleNode("columns");
				if (xColumns == null)
				{
					xColumns = XmlDocument.CreateElement("columns");
					xWaterfall.AppendChild(xColumns);
				}
				if (!totalLabelsVisible)
				{
					xColumns.SetAttribute("totalLabelsVisible", "0");
				}
			}
		}

		/// <summary>
		/// Gets the node of the gridline
		/// </summary>
		/// <param name="axisType"></param>
		/// <param name="gridlines"></param>
		/// <returns></returns>
		public XmlElement GetGridlinesXml(AxisType axisType, Gridlines gridlines)
		{
			XmlElement xGridlines = null;
			// Every axis element is checked, so when two share a type the last one wins; null is
			// returned when no axis matches or the chosen gridlines child is missing.
			foreach (XmlElement xAxis in Layout.xAxes.SelectNodes("axis"))
			{
				AxisType type = (AxisType)FileHelpers.ParseInt(xAxis.GetAttribute("type"));
				if (axisType == type)
				{
					// Major selects gridlinesMajor, and any other Gridlines value selects
					// gridlinesMinor.
					xGridlines = gridlines == Gridlines.Major ? (XmlElement)xAxis.SelectSingleNode("gridlinesMajor") : (XmlElement)xAxis.SelectSingleNode("gridlinesMinor");
				}
			}
			return xGridlines;
		}
	}
}
