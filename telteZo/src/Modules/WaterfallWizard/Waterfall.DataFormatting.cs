/*
 * Turns a grid of waterfall step values into the stacked-series layout a PowerPoint chart needs,
 * and reads the tick label font style of an axis from the chart in pptCht. FormatData works out
 * the sign of each column's values, then walks the columns in build order while carrying one
 * running total from column to column. Along the way it splits each value into positive and
 * negative stacked segments above an invisible base. It stores its results in shared fields
 * (direction, invisible, currents, total, splits, numPos, links, sumtotal, newSeries) and returns
 * the stacked data as strings. numRows and numCols must already hold the input grid's row and
 * column counts.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Helpers;
using Color = System.Drawing.Color;
using Font = System.Drawing.Font;
using static telteZo.Helpers.PowerPointHelpers;
using System.Linq;

namespace telteZo.Modules.WaterfallWizard
{
    public partial class Waterfall
    {
        /// <summary>
        /// Reads bold, italic and underline from the primary category or value axis tick labels,
        /// then releases each COM object in the reverse of the order it was obtained.
        /// </summary>
        public TextProperty GetAxisTextProperty(AxisType axisType)
        {
            Axes axes = pptCht.Axes(Type.Missing, XlAxisGroup.xlPrimary);
            var axis = axisType == AxisType.Category ? axes.Item(XlAxisType.xlCategory, XlAxisGroup.xlPrimary) : axes.Item(XlAxisType.xlValue, XlAxisGroup.xlPrimary);
            var labels = axis.TickLabels;
            var font = labels.Font;
            // Underline counts as set for any enum value above zero.
            TextProperty props = new TextProperty(typeof(TextProperty), "textFormat", font.Bold, font.Italic, (int)font.Underline > 0);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(font);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(labels);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(axis);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(axes);
            return props;
        }

        /// <summary>
        /// The output has 2*numRows+1 rows. Row 0 holds the invisible base, rows 1..numRows hold
        /// the negative segments in input row order, and the remaining rows hold the positive
        /// segments in reversed row order.
        /// </summary>
        public string[,] FormatData(string[,] v)
        {
            // Every cell starts as "0", so a segment that gets no value still has a plottable
            // number.
            string[,] newData = new string[numRows * 2 + 1, numCols];

            for (int i = 0; i < numCols; i++)
            {
                for (int j = 0; j < numRows * 2 + 1; j++)
                {
                    newData[j, i] = "0";
                }
            }

            double[,] pData = new double[numRows, numCols];
            double[,] nData = new double[numRows, numCols];
            // These per-column arrays are rebuilt on each call and read after FormatData returns.
            direction = new int[numCols];
            countPosV = new int[numCols];
            invisible = new double[numCols];
            currents = new double[numCols];
            total = new int[numCols];
            var cumulative = 0d;

            for (var i = 0; i < numCols; i++)
            {
                var values = new List<string>();
                var hasPositive = false;
                var hasNegative = false;
                // -1 means the column has no total row. If several rows carry a marker, the last
                // one wins.
                total[i] = -1;
                for (var r = 0; r < numRows; r++)
                {
                    // A case-insensitive "s", "e" or "t" marks a total row. That cell is never
                    // parsed as a number.
                    if (v[r, i].ToLower() == "s" || v[r, i].ToLower() == "e" || v[r, i].ToLower() == "t")
                    {
                        total[i] = r;
                        continue;
                    }
                    if (double.TryParse(v[r, i],out var x))
                    {
                        // The positive test uses a 1E-13 threshold, which matches the value a zero
                        // running total is clamped to further down.
                        if (x > 1E-13) hasPositive = true;
                        if (x < 0.0) hasNegative = true;
                        if (x > 0.0) values.Add(v[r, i]);
                    }
                }
                // direction is -1 for an all-negative column, 1 for all-positive, and 2 for mixed.
                // It stays 0 when no cell parses to a nonzero number, and such columns are skipped
                // in the stacking pass.
                if (hasNegative && !hasPositive)
                {
                    direction[i] = -1;
                }
                else if (hasPositive && !hasNegative)
                {
                    direction[i] = 1;
                }
                else if (hasPositive & hasNegative)
                {
                    direction[i] = 2;
                    countPosV[i] = values.Count;
                }
            }

            splits = new List<int>();
            for (int i = 0; i < numCols; i++)
            {
                // For any build other than Up, the running total flows from the last column to the
                // first.
                var col = chartBuild == ChartBuild.Up ? i : numCols - i - 1;
                // A total column draws the running total at its marker row and leaves the total
                // unchanged.
                if (total[col] > -1)
                {
                    if (cumulative >= 0)
                    {
                        pData[total[col], col] = cumulative;
                    }
                    else
                    {
                        nData[total[col], col] = cumulative;
                    }
                }

                else if (direction[col] == 2)
                {
                    // For a mixed column, positives are stacked from the bottom row up and
                    // negatives from the top row down, both starting from the same incoming total.
                    // Then the total moves once by posTotal - negTotal.
                    var negCount = 0;
                    var posCount = 0;
                    var negTotal = 0d;
                    var posTotal = 0d;
                    
                    for (var j = numRows - 1; j >= 0; j--)
                    {
                        if (double.TryParse(v[j, col], out var value))
                        {
                            if (value >= 0)
                            {
                                posCount++;
                                if (v[j, col] != WaterfallHelpers.MinValueString()) posTotal += value;
                            }
                            else
                            {
                                negCount++;
                                negTotal += Math.Abs(value);
                            }
                        }
                    }
                    // A segment that crosses zero is split. For example, with a total of -3 and x
                    // = 5, nData is -3 and pData is 5-3 = 2, and the 1-based column number is
                    // recorded in splits.
                    var tempTotal = cumulative;
                    for (var j = numRows - 1; j >= 0; j--)
                    {
                        if (!double.TryParse(v[j, col], out var x) || x < 0) continue;
                        if (tempTotal + x <= 0)
                        {
                            nData[j, col] = -x;
                        }
                        else if (tempTotal >= 0)
                        {
                            pData[j, col] = x;
                        }
                        else
                        {
                            nData[j, col] = tempTotal;
                            pData[j, col] = x - Math.Abs(nData[j, col]);
                            splits.Add(col + 1);
                        }
                        if (v[j, col] != WaterfallHelpers.MinValueString()) tempTotal += x;
                    }

                    // Same logic mirrored for negatives. With a total of 2 and x = -5, pData is 2,
                    // nData is -5+2 = -3, and the column is recorded as split.
                    tempTotal = cumulative;
                    for (var j = 0; j < numRows; j++)
                    {
                        if (!double.TryParse(v[j, col], out var x) || x >= 0) continue;
                        if (tempTotal + x >= 0)
                        {
                            pData[j, col] = Math.Abs(x);
                        }
                        else if (tempTotal <= 0)
                        {
                            nData[j, col] = x;
                        }
                        else
                        {
                            pData[j, col] = tempTotal;
                            nData[j, col] = x + pData[j, col];
                            splits.Add(col + 1);
                        }
                        if (v[j, col] != WaterfallHelpers.MinValueString()) tempTotal += x;
                    }
                    
                    // The invisible base is the lowest point the bar reaches that is still on the
                    // incoming side of zero. With an incoming total of 10, +4 and -6, it is 10-6 =
                    // 4, and the total ends at 8.
                    invisible[col] = 0D;
                    if (cumulative > 0d && cumulative - negTotal > 0)
                    {
                        invisible[col] = cumulative - negTotal;
                    }
                    else if (cumulative < 0d && cumulative + posTotal <0)
                    {
                        invisible[col] = cumulative + posTotal;
                    }

                    cumulative = cumulative + posTotal - negTotal;
                    // A total that comes out as exactly zero is replaced with 1E-13, so later sign
                    // tests treat it as positive and the following column starts above the axis.
                    if (Math.Abs(cumulative) < 1E-13) cumulative = 1E-13;
                }
                else if (direction[col] > 0)
                {
                    // Positive-only columns stack from the bottom row up. When the column starts
                    // above zero, the incoming total becomes the invisible base beneath the bars.
                    for (var j = numRows - 1; j >= 0; j--)
                    {
                        if (!double.TryParse(v[j, col], out var x)) continue;
                        if (cumulative > 0 && j == numRows - 1) invisible[col] = cumulative;
                        if (cumulative + x <= 0)
                        {
                            nData[j, col] = -x;
                        }
                        else if (cumulative >= 0)
                        {
                            pData[j, col] = x;
                        }
                        else
                        {
                            nData[j, col] = cumulative;
                            pData[j, col] = x - Math.Abs(nData[j, col]);
                            splits.Add(col + 1);
                        }
                        if (v[j, col] != WaterfallHelpers.MinValueString()) cumulative += x;
                        // If the column ends below zero after its top row, that final total
                        // becomes the base instead.
                        if (cumulative < 0 && j == 0) invisible[col] = cumulative;
                        if (Math.Abs(cumulative) < 1E-13) { cumulative = 1E-13; }
                    }
                }
                else if (direction[col] < 0)
                {
                    // Negative-only columns stack from the top row down. The invisible base is set
                    // from the incoming total when it is negative, and from the outgoing total
                    // when it stays positive after the last row.
                    for (var j = 0; j < numRows; j++)
                    {
                        if (!double.TryParse(v[j, col], out var x)) continue;
                        if (cumulative < 0 && j == 0) invisible[col] = cumulative;
                        if (cumulative + x >= 0)
                        {
                            pData[j, col] = Math.Abs(x);
                            if (col == numCols - 1)
                            {
                                invisible[col] = cumulative + x;
                            }
                        }
                        else if (cumulative <= 0)
                        {

                            nData[j, col] = x;
                        }
                        else
                        {
                            pData[j, col] = cumulative;
                            nData[j, col] = x + pData[j, col];
                            splits.Add(col + 1);
                            invisible[col] = 0;
                        }
                        if (v[j, col] != WaterfallHelpers.MinValueString()) cumulative += x;
                        if (cumulative > 0 && j == numRows - 1) invisible[col] = cumulative;
                        if (Math.Abs(cumulative) < 1E-13) { cumulative = 1E-13; }
                    }
                }
                // currents keeps the running total after each column. A total column takes its
                // drawn direction from that sign.
                currents[col] = cumulative;
                if (total[col] != -1)
                {
                    direction[col] = currents[col] >= 0 ? 1 : -1;
                }
            }

            // numPos counts each column's positive segments, including the invisible base when it
            // is nonzero.
            numPos = new List<int>();
            links = new Dictionary<int, List<int>>();
            for (var col = 0; col < numCols; col++)
            {
                var l = new List<int>();
                var values = new List<double>();
                if (invisible[col] != 0) { values.Add(invisible[col]); }
                for (int row = 0; row < numRows; row++)
                {
                    if (pData[row, col] > 0) { values.Add(pData[row, col]); }
                }


                var newPos = values.Count;
                numPos.Add(newPos);
                if (newPos > 0)
                {
                    // links maps each 1-based column to segment numbers: positives counted down
                    // from newPos, then negatives numbered after them. For example, a base, two
                    // positives and one negative give [3,2,1,4].
                    for (var r = newPos; r >= 1; r--)
                    { l.Add(r); }
                }


                values = new List<double>();
                for (int row = 0; row < numRows; row++)
                {
                    if (nData[row, col] < 0) { values.Add(nData[row, col]); }
                }


                var newNeg = values.Count;

                if (newNeg > 0)
                {
                    for (var r = 1; r <= newNeg; r++)
                    { l.Add(newPos + r); }
                }


                links[col + 1] = l;
            }

            // Runs only after splits, numPos and links have been filled for every column.
            newSeries = AdaptSeriesToSplits();

            // sumtotal is each column's plain sum of numeric values, skipping markers and
            // MinValueString cells, whatever the build order or running total.
            sumtotal = new double[numCols];
            for (int i = 0; i < numCols; i++)
            {
                var subT = 0d;
                for (var j = numRows - 1; j >= 0; j--)
                {
                    if (v[j, i].ToLower() == "s" || v[j, i].ToLower() == "e" || v[j, i].ToLower() == "t") continue;
                    if (v[j, i] == WaterfallHelpers.MinValueString()) continue;
                    if (!double.TryParse(v[j, i], out var value)) continue;
                    subT += value;
                }
                sumtotal[i] = subT;
            }

            for (var col = 0; col < numCols; col++)
            {
                newData[0, col] = invisible[col].ToString();
            }
            for (var row = 0; row < numRows; row++)
            {
                for (var col = 0; col < numCols; col++)
                {
                    newData[row + 1, col] = nData[row, col].ToString();
                }
            }

            for (var row = 0; row < numRows; row++)
            {
                for (var col = 0; col < numCols; col++)
                {
                    // Input row r lands at output row 2*numRows - r, so row 0 ends up in the last
                    // output row and row numRows-1 in row numRows+1.
                    newData[2 * numRows - row, col] = pData[row, col].ToString();
                }
            }
            for (var j = 0; j < numCols; j++)
            {
                for (var i = 0; i < numRows * 2 + 1; i++)
                {
                    if (newData[i, j] != "0")
                    {
                        // ToString follows the current culture, so a comma decimal separator is
                        // swapped for a period to keep the returned strings in one format.
                        if (newData[i, j].Contains(","))
                        {
                            newData[i, j] = newData[i, j].Replace(",", ".");
                        }
                    }
                }
            }

            return newData;
        }
    }
}
