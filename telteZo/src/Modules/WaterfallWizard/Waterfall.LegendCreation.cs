/*
 * Builds and positions a waterfall chart's legend inside the chart's shape collection, and
 * provides helpers that place CAGR and level difference arrows. CreateLegend reads series labels
 * from the waterfall XML and asks CreateLegendColorShape and CreateLegendTextShape for one swatch
 * and one label per series. It then measures the label widths and lays the pairs out in columns or
 * rows, returning the overall legend size. CreateLegendOptimal first builds a one-column legend,
 * uses GetLegendRect to measure layouts with more columns, and rebuilds the legend with the column
 * count it picks. Shapes are found again by their "rendavo_..." names, and each COM wrapper is
 * released once it is no longer used.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using telteZo.Helpers;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MarshalCls = System.Runtime.InteropServices.Marshal;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using Shapes = Microsoft.Office.Interop.PowerPoint.Shapes;
using FillFormat = Microsoft.Office.Interop.PowerPoint.FillFormat;
using ColorFormat = Microsoft.Office.Interop.PowerPoint.ColorFormat;
using LineFormat = Microsoft.Office.Interop.PowerPoint.LineFormat;
using TextFrame2 = Microsoft.Office.Interop.PowerPoint.TextFrame2;

namespace telteZo.Modules.WaterfallWizard
{
	public partial class Waterfall
	{
        /// <summary>
        /// Positions run from the origin, so the returned rectangle is only the legend's size. For
        /// a vertical legend, columns is the number of columns; otherwise it is the number of rows.
        /// Each series gets one legend entry in XML order, and every entry index also indexes the
        /// width array, so elementsCount is expected to match the series count.
        /// </summary>
        public WaterfallLegend CreateLegend(LegendPosition pos, int columns, int elementsCount)
        {
            // Swatch height as a share of the label height. For example, a label 18 high gets a
            // swatch 12 high.
            const float HEIGHT_FACTOR = 2.0f / 3.0f;

            bool isVerticalLegend = IsVerticalLegend(pos);
            string posName = System.Enum.GetName(typeof(LegendPosition), pos);

            XmlElement xData = (XmlElement)XmlDocument.SelectSingleNode("/rendavo/waterfall")
                                                      .SelectSingleNode("data");
            XmlNodeList nodeList = xData.SelectNodes("series");
            int seriesCount = nodeList.Count;

            // Runs before any new legend shape is added, so the fresh entries are created after
            // this call.
            DeleteLegend();

            List<string> seriesText = new List<string>();
            for (int i = 0; i < seriesCount; i++)
            {
                XmlElement el = nodeList[i] as XmlElement;
                string serieLabel = "";
                if (el.HasAttribute("label"))
                {
                    serieLabel = el.GetAttribute("label");
                }
                // A series with no label gets the localized "Series" text plus its 1-based number,
                // formatted with the legend font and written back to the XML. The next build
                // therefore finds a label there.
                if (string.IsNullOrEmpty(serieLabel))
                {
                    serieLabel = $"{resources.GetString("Legend_Series")} {i + 1}";
                    serieLabel = WaterfallHelpers.FormatText(serieLabel, Layout.xLegendFont);
                    el.SetAttribute("label", serieLabel);
                }
                else if (resetLayout)
                {
                    serieLabel = WaterfallHelpers.FormatText(serieLabel, Layout.xLegendFont);
                    el.SetAttribute("label", serieLabel);
                }
                seriesText.Add(serieLabel);
            }

            float curLeft = 0;
            float curTop = 0;

            float legLeft = 0;
            float legTop = 0;

            // Spreads the entries as evenly as possible, and the first elementsCount % columns
            // groups take one extra. Example: 7 entries in 3 groups gives [3,2,2].
            int[] elementCountPerColumn = new int[columns];
            for (int i = 0; i < columns; i++)
            {
                int e = elementsCount / columns;
                if (i < elementsCount % columns)
                {
                    e++;
                }
                elementCountPerColumn[i] = e;
            }

            // Running totals of the group sizes, [3,5,7] in the example above. The layout loop
            // compares the 1-based entry number with these totals to detect the last entry of each
            // group.
            int[] accumulatedsElementCountPerColumn = new int[columns];
            for (int i = 0; i < columns; i++)
            {
                int eSum = 0;
                for (int j = 0; j <= i; j++)
                {
                    eSum += elementCountPerColumn[j];
                }
                accumulatedsElementCountPerColumn[i] = eSum;
            }

            int count = 0;
            int colCount = 0;
            bool legendIsPlusMinus = false;

            List<Shape> legendShapeColors = new List<Shape>();
            List<Shape> legendShapeText = new List<Shape>();
            List<Shape> legendShapeColorsMinus = new List<Shape>();
            float maxWidth = 0;
            float[] widthText = new float[seriesCount];

            // Creates every swatch and label before any is positioned, because each column or row
            // offset needs the widest label in its group. Label widths are read here, after
            // FormatLabel has set the shape to size itself to its text.
            for (int i = 1; i <= seriesCount; i++)
            {
                Shape shapeColor = CreateLegendColorShape(count);
                Shape shapeColorMinus = null;
                Shape shapeText = CreateLegendTextShape(count, seriesText);

                if (shapeText.Width > maxWidth)
                {
                    maxWidth = shapeText.Width;
                }
                widthText[i - 1] = shapeText.Width;

                legendShapeColors.Add(shapeColor);
                legendShapeText.Add(shapeText);

                // A "Plus" name shows that CreateLegendColorShape made a plus/minus pair. The
                // matching "Minus" shape is fetched by name because only the plus shape is
                // returned.
                if (shapeColor.Name.StartsWith("rendavo_waterfall_legend_Color_Plus_"))
                {
                    legendIsPlusMinus = true;
                    shapeColorMinus = GetShape($"rendavo_waterfall_legend_Color_Minus_{count + 1}", false);
                    legendShapeColorsMinus.Add(shapeColorMinus);
                }
                count++;
            }

            float[] maxWidthText = new float[elementCountPerColumn.Length];
            int cc = 0;
            // For a vertical legend, each group is a column, and each column's width comes from
            // its widest label.
            if (isVerticalLegend)
            {
                for (int i = 0; i < elementCountPerColumn.Length; i++)
                {
                    float maxW = 0;
                    for (int j = 0; j < elementCountPerColumn[i]; j++)
                    {
                        if (widthText[cc] > maxW)
                        {
                            maxW = widthText[cc];
                        }
                        cc++;
                    }
                    maxWidthText[i] = maxW;
                }
            }
            else
            {
                // For a horizontal legend, each group is a row. The widths are kept per position
                // within a row, so the same position lines up in every row.
                int countElementPerRowMax = elementsCount / columns;
                if (countElementPerRowMax < elementsCount * columns)
                {
                    countElementPerRowMax++;
                }

                maxWidthText = new float[countElementPerRowMax];
                for (int i = 0; i < elementCountPerColumn.Length; i++)
                {
                    int countElement = 0;
                    for (int j = 0; j < elementCountPerColumn[i]; j++)
                    {
                        if (widthText[cc] > maxWidthText[countElement])
                        {
                            maxWidthText[countElement] = widthText[cc];
                        }
                        cc++;
                        countElement++;
                    }
                }
            }

            count = 0;
            cc = 0;
            for (int coluna = 1; coluna <= seriesCount; coluna++)
            {
                Shape shapeColor = legendShapeColors[coluna - 1];
                Shape shapeText = legendShapeText[coluna - 1];
                Shape shapeColorMinus = legendShapeColorsMinus.Count > 0 ? legendShapeColorsMinus[coluna - 1] : null;

                count++;

                // Gap between entries is a third of the label height, 6 for an 18-high label.
                float spaceX = shapeText.Height / 3;

                float shapeHeight = shapeText.Height * HEIGHT_FACTOR;

                // In plus/minus mode the two swatches share the width of one square swatch. A
                // swatch height of 12 gives two 6-wide halves side by side, with the minus half
                // starting at curLeft + 6.
                float shapeSize = legendIsPlusMinus ? shapeHeight / 2 : shapeHeight;

                shapeColor.SetWidth(shapeSize);
                shapeColor.SetHeight(shapeHeight);
                shapeColor.SetLeft(curLeft);
                // The label starts after the swatch plus 1.5 gaps. With height 18, that is curLeft
                // + 12 + 9 = curLeft + 21.
                shapeText.SetLeft(curLeft + shapeHeight + spaceX * 3 / 2);
                shapeText.SetTop(curTop);
                // Centres the swatch vertically on the label. With top 0, height 18 and swatch
                // height 12, the swatch top is 0 + 9 - 6 = 3.
                shapeColor.SetTop(shapeText.Top + shapeText.Height / 2 - shapeHeight / 2);

                if (legendIsPlusMinus)
                {
                    shapeColorMinus.SetWidth(shapeSize);
                    shapeColorMinus.SetHeight(shapeHeight);
                    shapeColorMinus.SetLeft(curLeft + shapeSize);
                    shapeColorMinus.SetTop(shapeText.Top + shapeText.Height / 2 - shapeHeight / 2);
                }

                if (isVerticalLegend)
                {
                    curTop += shapeText.Height + spaceX;
                    // After the last entry of a column, the next column starts to the right by
                    // swatch height + widest label + 3 gaps, and the top goes back to 0. cc then
                    // moves on to that column's width.
                    if (columns > 1 && coluna == accumulatedsElementCountPerColumn[colCount])
                    {
                        curLeft += shapeHeight + maxWidthText[cc] + spaceX * 3;
                        cc++; curTop = 0; colCount++;
                    }
                }
                else
                {
                    // Each entry advances right by the width of its position within the row. After
                    // the last entry of a row, the next row starts below at the left edge.
                    curLeft += shapeHeight + maxWidthText[cc] + spaceX * 3;
                    cc++;
                    if (columns > 1 && coluna == accumulatedsElementCountPerColumn[colCount])
                    {
                        curTop += shapeText.Height + spaceX; curLeft = 0; colCount++; cc = 0;
                    }
                }

                // Keeps the largest right and bottom label edges, which become the legend's width
                // and height.
                legTop = Math.Max(shapeText.Top + shapeText.Height, legTop);
                legLeft = Math.Max(shapeText.Left + shapeText.Width, legLeft);
                shapeColor.LockAspectRatio = Microsoft.Office.Core.MsoTriState.msoTrue;
                shapeText.LockAspectRatio = Microsoft.Office.Core.MsoTriState.msoTrue;
                if (shapeColorMinus != null)
                {
                    shapeColorMinus.LockAspectRatio = Microsoft.Office.Core.MsoTriState.msoTrue;
                }

                // Each wrapper is released after its last use in this method. The lists still hold
                // references, but they are not read afterwards.
                MarshalCls.ReleaseComObject(shapeColor);
                MarshalCls.ReleaseComObject(shapeText);
                if (shapeColorMinus != null)
                {
                    MarshalCls.ReleaseComObject(shapeColorMinus);
                }
            }

            // Adds a hidden 1x1 rectangle whose name records the legend position that was used.
            Shape shp = pptCht.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 0, 0, 1, 1);
            shp.Name = $"rendavo_waterfall_legend_pos_{posName}";
            shp.Visible = MsoTriState.msoFalse;

            return new WaterfallLegend(pos, new RectangleF(0, 0, legLeft, legTop));
        }

        /// <summary>
        /// In plus/minus mode it also creates the "Minus" rectangle but returns only the "Plus"
        /// one. The caller finds the minus shape by name using the same 1-based index. Colours
        /// cycle through their lists by index modulo the list length.
        /// </summary>
        public Shape CreateLegendColorShape(int index)
		{
			// Legend shape customization
			XmlElement xBorder = null;
			XmlElement xItems = (XmlElement)Layout.xLegend.SelectSingleNode("./items");
			if (xItems != null)
			{
				xBorder = (XmlElement)xItems.SelectSingleNode("line");
			}

			// Either plus or minus colours switch on the paired swatches. A side whose list is
			// empty is filled white.
			if (Layout.dicFillColorsPlus.Count > 0 || Layout.dicFillColorsMinus.Count > 0)
			{
				Shape shpColor = null;
				shpColor = pptCht.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 0, 0, 6, 12);
				shpColor.Name = "rendavo_waterfall_legend_Color_Plus_" + (index + 1).ToString();

				FillFormat fill = null;
				ColorFormat clr = null;
				try
				{
					fill = shpColor.Fill;
					clr = fill.ForeColor;

					// index % Count repeats the colour list when there are more series than
					// colours. For example, index 4 with 3 colours uses colour 1.
					clr.RGB = Layout.dicFillColorsPlus.Count > 0 ?
						ColorHelpers.ToRgb(WaterfallHelpers.ToColor(Layout.dicFillColorsPlus[index % Layout.dicFillColorsPlus.Count])) :
						ColorHelpers.ToRgb(System.Drawing.Color.White);
				}
				catch
				{
				}
				finally
				{
					if (clr != null)
					{
						MarshalCls.ReleaseComObject(clr);
					}

					if (fill != null)
					{
						MarshalCls.ReleaseComObject(fill);
					}
				}

				if (xBorder != null)
				{
					FormatHelpers.FormatLine(shpColor, xBorder);
				}

				Shape shpColorMinus = null;
				// The minus half sits at left 6, directly right of the 6-wide plus half.
				// CreateLegend later resizes and moves both.
				shpColorMinus = pptCht.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 6, 0, 6, 12);
				shpColorMinus.Name = "rendavo_waterfall_legend_Color_Minus_" + (index + 1).ToString();

				fill = null;
				clr = null;
				try
				{
					fill = shpColorMinus.Fill;
					clr = fill.ForeColor;
					clr.RGB = Layout.dicFillColorsMinus.Count > 0 ?
						ColorHelpers.ToRgb(WaterfallHelpers.ToColor(Layout.dicFillColorsMinus[index % Layout.dicFillColorsMinus.Count])) :
						ColorHelpers.ToRgb(System.Drawing.Color.White);
				}
				catch
				{
				}
				finally
				{
					if (clr != null)
					{
						MarshalCls.ReleaseComObject(clr);
					}

					if (fill != null)
					{
						MarshalCls.ReleaseComObject(fill);
					}
				}

				if (xBorder != null)
				{
					FormatHelpers.FormatLine(shpColorMinus, xBorder);
				}

				return shpColor;
			}
			else																                    // dics empty use dicColors
			{
				Shape shpColor = null;

				// A single 12x12 swatch. Its colour is chosen in this order: stored result colour,
				// then stored series colour, then palette colour.
				shpColor = pptCht.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 0, 0, 12, 12);
				shpColor.Name = "rendavo_waterfall_legend_Color_" + (index + 1).ToString();
				
				FillFormat fill = null;
				ColorFormat clr = null;
				try
				{
					fill = shpColor.Fill;
					clr = fill.ForeColor;

					if (Layout.dicColors.Count > 0)
					{
						int i = index % Layout.dicColors.Count;
						XmlElement xColor = Layout.dicColors[i];
						clr.RGB = ColorHelpers.ToRgb(WaterfallHelpers.ToColor(xColor.GetAttribute("value")));
					}

					// A stored result colour overrides the palette colour. It is read as an
					// integer RGB value, and a value that does not parse is skipped.
					WaterfallColor resultColor = this.GetResultColorFromXml(index + 1, false);
					string storedColor = (resultColor != null) ? resultColor.Value : "";
					if (storedColor != null && storedColor.Length > 0)
					{
						int col = -1;
						if (Int32.TryParse(storedColor, out col))
						{
							clr.RGB = col;
						}
					}
					else																					// result series color empty use series color
					{
						// This fallback runs only when the result colour is missing or empty, not
						// when it is present but unparseable.
						storedColor = this.GetSerieColorFromXml(index + 1);
						if (storedColor != null && storedColor.Length > 0)
						{
							int col = -1;
							if (int.TryParse(storedColor, out col))
							{
								clr.RGB = col;
							}
						}
					}
				}
				catch (System.Exception ex)
				{
					// Errors here are logged, unlike in the plus/minus branch. The shape is still
					// returned with whatever fill it has.
					UiHelpers.LogError(ex);
				}
				finally
				{
					if (clr != null)
					{
						MarshalCls.ReleaseComObject(clr);
					}

					if (fill != null)
					{
						MarshalCls.ReleaseComObject(fill);
					}
				}

				if (xBorder != null)
				{
					FormatHelpers.FormatLine(shpColor, xBorder);
				}

				return shpColor;
			}
		}

        /// <summary>
        /// Creates a borderless, self-sizing label shape holding the series text at index. The font
        /// size comes from the legend font's size attribute, 16 if it is missing. Unless the layout
        /// is being reset, the stored legendFontSize overrides it. The size used is written back so
        /// later builds reuse it.
        /// </summary>
        public Shape CreateLegendTextShape(int index, List<string> seriesText)
        {
            float fromt_size = Layout.xLegendFont != null ?
                FileHelpers.ParseFloat(Layout.xLegendFont.GetAttribute("size"), 16) : 16;

            XmlElement data = (XmlElement)((XmlElement)XmlDocument.SelectSingleNode("/rendavo/waterfall"))
                .SelectSingleNode("data");
            if (!this.resetLayout)
            {
                fromt_size = Helpers.FileHelpers.ParseFloat(data.GetAttribute("legendFontSize"), fromt_size);
            }

            // Label shape customization
            
            Shape shp = null;
            // The starting 50x10 size does not matter, because FormatLabel turns on
            // shape-to-fit-text sizing.
            shp = pptCht.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 0, 0, 50, 10);
            shp.Name = "rendavo_waterfall_legend_Text_" + (index + 1).ToString();

            string fontName = "";
            string fontColor = "";
            if (Layout.xLegendFont != null)
            {
                if (Layout.xLegendFont.HasAttribute("name"))
                {
                    fontName = Layout.xLegendFont.GetAttribute("name");
                }
                if (Layout.xLegendFont.HasAttribute("color"))
                {
                    fontColor = Layout.xLegendFont.GetAttribute("color");
                }
            }
            FormatLabel(shp, fromt_size, fontName, fontColor, null, MsoParagraphAlignment.msoAlignLeft, 0);

            // Legend text            

            TextFrame2 frame = null;
            TextRange2 range = null;
            try
            {
                frame = shp.TextFrame2;
                range = frame.TextRange;
                // Clears the text first, so the pasted HTML is the label's only content.
                range.Delete();
                HtmlHelpers.PasteHtmlToShape(seriesText[index], range);

                // Turned off again after pasting, so the label stays on one line and its measured
                // width is the full text width.
                if (frame.WordWrap != Microsoft.Office.Core.MsoTriState.msoFalse)
                {
                    frame.WordWrap = Microsoft.Office.Core.MsoTriState.msoFalse;
                }
            }
            catch
            {
            }
            finally
            {
                if (range != null)
                {
                    MarshalCls.ReleaseComObject(range);
                }

                if (frame != null)
                {
                    MarshalCls.ReleaseComObject(frame);
                }
            }
            // Stores the size even when the HTML paste failed, because the empty catch does not
            // stop execution.
            data.SetAttribute("legendFontSize", fromt_size.ToString());

            return shp;
        }
        
		/// <summary>
		/// Starts with one column and adds columns until the legend fits the chart shape's size in
		/// the primary direction. The loop stops at the first column count whose measured rectangle
		/// is smaller, or at the series count if none fits. Other primary positions keep one
		/// column.
		/// </summary>
		public WaterfallLegend CreateLegendOptimal(LegendPosition pos)
		{
			XmlElement xWf = (XmlElement)XmlDocument.SelectSingleNode("/rendavo/waterfall");
			XmlElement xData = (XmlElement)xWf.SelectSingleNode("data");
			int seriesCount = xData.SelectNodes("series").Count;

			// The one-column legend must exist before GetLegendRect measures the layouts for
			// 1..seriesCount columns.
			CreateLegend(pos, 1, seriesCount);
			LegendPosition posPrim = GetLegendPositionPrimary();

			List<RectangleF> rectList = new List<RectangleF>();

			for (int i = 1; i <= seriesCount; i++)
			{
				RectangleF rect = GetLegendRect(pos, i, seriesCount);
				rectList.Add(rect);
			}

			int numCols = 1;
			RectangleF rectLegend = rectList[0];

			if (posPrim == LegendPosition.Left || posPrim == LegendPosition.Right)
			{
				for (int iCol = 2; iCol <= seriesCount; iCol++)
				{
					// A side legend counts as too tall while its height is at least the shape's
					// height. It then moves on to the next column count.
					if (rectLegend.Height >= Shape.Height)
					{
						rectLegend = rectList[iCol - 1];
						numCols = iCol;
					}
					else
					{
						break;
					}
				}
			}
			else if (posPrim == LegendPosition.Top || posPrim == LegendPosition.Bottom)
			{
				for (int iRow = 2; iRow <= seriesCount; iRow++)
				{
					if (rectLegend.Width >= Shape.Width)
					{
						rectLegend = rectList[iRow - 1];
						numCols = iRow;
					}
					else
					{
						break;
					}
				}
			}

			// Rebuilds the legend with the chosen count, so the shapes from the trial build are
			// replaced.
			return CreateLegend(pos, numCols, seriesCount);
		}

		/// <summary>
		/// Applies one label style: text that sizes the shape, no wrapping, zero top and bottom
		/// margins, mH * shape height as left and right margins, middle anchoring and no fill. Each
		/// property is written only when it differs from the current value. Errors are logged, and
		/// every COM wrapper obtained is released in finally.
		/// </summary>
		private void FormatLabel(Shape shp, float fontSize, string fontName, string fontColor, XmlElement xBorder, MsoParagraphAlignment alignment, float mH)
		{
			TextFrame2 txtFrm = null;
			TextRange2 txtRange = null;
			FillFormat fill = null;
			ColorFormat clr = null;
			ParagraphFormat2 paraFormat = null;
			LineFormat line = null;
			Microsoft.Office.Core.Font2 font = null;
			Microsoft.Office.Core.FillFormat fillF = null;
			Microsoft.Office.Core.ColorFormat clrF = null;

			try
			{
				txtFrm = shp.TextFrame2;
				txtRange = txtFrm.TextRange;
				
				if (txtFrm.AutoSize != MsoAutoSize.msoAutoSizeShapeToFitText)
				{
					txtFrm.AutoSize = MsoAutoSize.msoAutoSizeShapeToFitText;
				}

				if (txtFrm.WordWrap != MsoTriState.msoFalse)
				{
					txtFrm.WordWrap = MsoTriState.msoFalse;
				}

				if (txtFrm.MarginBottom != 0)
				{
					txtFrm.MarginBottom = 0;
				}

				if (txtFrm.MarginTop != 0)
				{
					txtFrm.MarginTop = 0;
				}

				if (txtFrm.MarginLeft != mH * shp.Height)
				{
					txtFrm.MarginLeft = mH * shp.Height;
				}

				if (txtFrm.MarginRight != mH * shp.Height)
				{
					txtFrm.MarginRight = mH * shp.Height;
				}

				if (txtFrm.VerticalAnchor != MsoVerticalAnchor.msoAnchorMiddle)
				{
					txtFrm.VerticalAnchor = MsoVerticalAnchor.msoAnchorMiddle;
				}

				fill = shp.Fill;

				if (fill.Visible != MsoTriState.msoFalse)
				{
					fill.Visible = MsoTriState.msoFalse;
				}

				paraFormat = txtRange.ParagraphFormat;

				if (paraFormat.Alignment != alignment)
				{
					paraFormat.Alignment = alignment;
				}

				font = txtRange.Font;

				if (font.Size != fontSize)
				{
					font.Size = fontSize;
				}

				fillF = font.Fill;
				clrF = fillF.ForeColor;

				if (fontName.Length > 0 && font.Name != fontName)
				{
					font.Name = fontName;
				}

				// With no font colour given, the text is set to black.
				if (fontColor.Length > 0)
				{
					FormatHelpers.AssignColor(clrF, fontColor);
				}
				else if (clrF.RGB != ColorHelpers.ToRgb(Color.Black))
				{
					clrF.RGB = ColorHelpers.ToRgb(Color.Black);
				}

				// Without a border element, the outline is hidden by weight 0 and full
				// transparency.
				if (xBorder != null)
				{
					FormatHelpers.FormatLine(shp, xBorder);
				}
				else
				{
					line = shp.Line;
					if (line.Weight != 0)
					{
						line.Weight = 0;
					}
					if (line.Transparency != 1)
					{
						line.Transparency = 1;
					}
				}
			}
			catch (System.Exception ex)
			{
				UiHelpers.LogError(ex);
			}
			finally
			{
				if (txtRange != null)
				{
					MarshalCls.ReleaseComObject(txtRange);
				}

				if (txtFrm != null)
				{
					MarshalCls.ReleaseComObject(txtFrm);
				}

				if (line != null)
				{
					MarshalCls.ReleaseComObject(line);
				}

				if (clr != null)
				{
					MarshalCls.ReleaseComObject(clr);
				}

				if (fill != null)
				{
					MarshalCls.ReleaseComObject(fill);
				}

				if (clrF != null)
				{
					MarshalCls.ReleaseComObject(clrF);
				}

				if (fillF != null)
				{
					MarshalCls.ReleaseComObject(fillF);
				}

				if (font != null)
				{
					MarshalCls.ReleaseComObject(font);
				}

				if (paraFormat != null)
				{
					MarshalCls.ReleaseComObject(paraFormat);
				}
			}
		}

        /// <summary>
        /// Attributes that are absent or do not parse count as false. A null element gives plain
        /// text with no bullets.
        /// </summary>
        public TextProperty GetTextProprty(XmlElement xFont)
        {
            bool bold = false;
            bool italic = false;
            bool underline = false;
            if (xFont != null)
            {
                if (xFont.HasAttribute("bold"))
                {
                    bold = Helpers.FileHelpers.ParseBool(xFont.GetAttribute("bold"), false);
                }
                if (xFont.HasAttribute("italic"))
                {
                    italic = Helpers.FileHelpers.ParseBool(xFont.GetAttribute("italic"), false);
                }
                if (xFont.HasAttribute("underline"))
                {
                    underline = Helpers.FileHelpers.ParseBool(xFont.GetAttribute("underline"), false);
                }
            }
            return new TextProperty("textFormat", bold, italic, underline, BulletType.None, false, false, false);
        }

        /// <summary>
        /// Returns the first "diff" child of diffArrows whose name attribute equals ext, or null if
        /// none matches.
        /// </summary>
        public XmlElement GetDiffArrowXml(string ext)
        {
            XmlElement xParent = (XmlElement)XmlDocument.SelectSingleNode("/rendavo/waterfall/diffArrows");
            XmlElement xDiffArrow = null;

            XmlNodeList xNodeList = xParent.SelectNodes("diff");
            if (xNodeList != null)
            {
                int total = xNodeList.Count;
                for (int i = 0; i < total; i++)
                {
                    XmlElement e = xNodeList[i] as XmlElement;
                    if (e.GetAttribute("name") == ext)
                    {
                        xDiffArrow = e;
                        break;
                    }
                }
            }
            return xDiffArrow;
        }
        /// <summary>
        /// Scans every level difference label whose column index equals numCols, which places it
        /// after the last column. It returns the largest width for column charts and the largest
        /// height otherwise, because the arrows extend the chart along the category axis. Returns 0
        /// when no such label exists.
        /// </summary>
        public float GetLevelDiffArrowInChartWidth()
        {
            float maxW = 0;
            float maxH = 0;
            bool found = false;
            Shapes shapes = pptCht.Shapes;
            // Iterates 1-based from the last shape to the first. Each shape wrapper is released
            // whether or not it matches.
            for (int i = shapes.Count; i > 0; i--)
            {
                Shape shp = shapes[i];
                if (shp.Name.StartsWith("rendavo_wf_level_diff_lbl_"))
                {
                    string ext = GetExt(shp.Name);
                    if (GetNumColLevelDiffArrow(ext) == numCols)
                    {
                        if (shp.Width > maxW)
                        {
                            maxW = shp.Width;
                        }
                        if (shp.Height > maxH)
                        {
                            maxH = shp.Height;
                        }
                        found = true;
                    }
                }
                MarshalCls.ReleaseComObject(shp);
            }
            MarshalCls.ReleaseComObject(shapes);
            if (found)
            {
                if (this.chartType == ChartType.Column)
                {
                    return maxW;
                }
                else
                {
                    return maxH;
                }
            }
            return 0;
        }
        /// <summary>
        /// An arrow before the last column is placed at that column's coordinate. An arrow at or
        /// past numCols is placed at the plot area's right edge for column charts, or at its top
        /// otherwise.
        /// </summary>
        public float GetLevelDiffArrowPos(string indexes)
        {
            float pos = 0;

            int numCol = GetNumColLevelDiffArrow(indexes);

            if (numCol < numCols)
            {
                pos = GetCoordAtCol(numCol);
            }
            else
            {
                PlotArea plotArea = pptCht.PlotArea;
                pos = chartType == ChartType.Column ? (float)(plotArea.Left + plotArea.Width) : (float)plotArea.Top;
                MarshalCls.ReleaseComObject(plotArea);
            }
            return pos;
        }
        
        /// <summary>
        /// Moves an existing CAGR arrow so it lines up with rect. For column charts it moves
        /// vertically; otherwise it moves horizontally. Missing shapes are skipped.
        /// </summary>
        public void SetCagrDiffArrowPos(string ext, RectangleF rect)
        {
            Shape shpCagrLine1 = GetShape("rendavo_wf_cagr_diff_line1_" + ext, false);
            if (shpCagrLine1 != null)
            {
                Shape shpCagrLine4 = GetShape("rendavo_wf_cagr_diff_line4_" + ext, false);
                Shape shpCagrLine5 = GetShape("rendavo_wf_cagr_diff_line5_" + ext, false);

                if (shpCagrLine4 != null && shpCagrLine5 != null)
                {
                    if (this.chartType == ChartType.Column)
                    {
                        shpCagrLine1.SetTop(rect.Top);

                        float delta = Math.Min(shpCagrLine4.Top, shpCagrLine5.Top) - rect.Top;
                        shpCagrLine4.Top -= delta;
                        shpCagrLine5.Top -= delta;
                    }
                    else
                    {
                        shpCagrLine1.SetLeft(rect.Left); 

                        float delta = rect.Left - Math.Min(shpCagrLine4.Left, shpCagrLine5.Left);
                        shpCagrLine4.Left += delta;
                        shpCagrLine5.Left += delta;
                    }
                }

                if (shpCagrLine4 != null)
                {
                    MarshalCls.ReleaseComObject(shpCagrLine4);
                }
                if (shpCagrLine5 != null)
                {
                    MarshalCls.ReleaseComObject(shpCagrLine5);
                }

                MarshalCls.ReleaseComObject(shpCagrLine1);
            }

            Shape shpCagrLbl = GetShape("rendavo_wf_cagr_diff_lbl_" + ext, false);
            if (shpCagrLbl != null)
            {
                // Centres the label on rect across the arrow's direction. Example: rect top 50,
                // height 40 and label height 10 give a top of 50 + 20 - 5 = 65.
                if (this.chartType == ChartType.Column)
                {
                    shpCagrLbl.SetTop(rect.Top + rect.Height / 2 - shpCagrLbl.Height / 2);
                }
                else
                {
                    shpCagrLbl.SetLeft(rect.Left + rect.Width / 2 - shpCagrLbl.Width / 2);
                }

                MarshalCls.ReleaseComObject(shpCagrLbl);
            }
        }
    }
}
