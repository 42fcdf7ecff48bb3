using telteZo.Helpers;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using TextFrame2 = Microsoft.Office.Interop.PowerPoint.TextFrame2;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace telteZo.Modules.SmartElements.Elements
{
	/// <summary>
	/// Cell reading and writing, the standard/non-standard cell records and merged areas.
	/// </summary>
	public partial class TableSmartElement : SmartElement
	{
		private partial class FontStyle
		{
			public string Name { get; set; }
			public int RGB { get; set; }
			public float Size { get; set; }
			public MsoTriState Bold { get; set; }
			public MsoTriState Italic { get; set; }
			public MsoTextUnderlineType UnderlineStyle { get; set; }

			public bool NameNoEq { get; set; }
			public bool RGBNoEq { get; set; }
			public bool SizeNoEq { get; set; }
			public bool BoldNoEq { get; set; }
			public bool ItalicNoEq { get; set; }
			public bool UnderlineStyleNoEq { get; set; }
		}

		/// <summary>
		/// A table without a layout, or with the layout "none", is not drawn in the style.
		/// </summary>
		private bool IsStyleNone()
		{
			return Layout == null || Layout.Id == "none";
		}

		/// <summary>
		/// Whether cell (row i, column j) takes the style: it is in the rows and columns to update
		/// and the user has not given it a colour of its own.
		/// </summary>
		private bool SollCellUpdate(int i, int j)
		{
			return (UpdateRows == null || UpdateRows.Contains(i))
				&& (UpdateColumns == null || UpdateColumns.Contains(j))
				&& !cellsColorNoStandard.ContainsKey(new POINT(i, j));
		}

		private static void FormatLine(LineFormat lineFormat, XmlElement xLine)
		{
			if (xLine != null) FormatHelpers.FormatLine(lineFormat, xLine);
		}

		/// <summary>
		/// Formats the cell from its element; what the element leaves out comes from the
		/// table style's colour, font and alignment.
		/// </summary>
		private void FormatCell(Cell cell, XmlElement xCell, int rgb, FontStyle style, MsoParagraphAlignment alignment)
		{
			SetCellInStyle(cell, rgb, style, alignment);
			Shape clShp = null;
			try
			{
				clShp = cell.Shape;
				clShp.FormatElement(xCell);
			}
			catch (Exception ex) { ex.LogError(); }
			finally
			{
				if (clShp != null) Marshal.ReleaseComObject(clShp);
			}
		}

		private void SetCellInStyle(Cell cell, int rgb, FontStyle style, MsoParagraphAlignment alignment)
		{
			Shape clShp = null;
			Microsoft.Office.Interop.PowerPoint.FillFormat fill = null;
			try
			{
				clShp = cell.Shape;
				fill = clShp.Fill;
				fill.Visible = MsoTriState.msoTrue;
				fill.Solid();
				fill.ForeColor.RGB = rgb;
				if (style != null) SetCellFont(cell, style);
				SetCellAlignment(cell, alignment);
			}
			catch (Exception ex) { ex.LogError(); }
			finally
			{
				if (fill != null) Marshal.ReleaseComObject(fill);
				if (clShp != null) Marshal.ReleaseComObject(clShp);
			}
		}

		private TextRange2 GetCellTextRange(Cell cell)
		{
			Shape clShp = cell.Shape;
			TextFrame2 tf = clShp.TextFrame2;
			TextRange2 tr = tf.TextRange;
			Marshal.ReleaseComObject(tf);
			Marshal.ReleaseComObject(clShp);
			return tr;
		}

		private FontStyle GetCellFont(Cell cell)
		{
			TextRange2 tr = GetCellTextRange(cell);
			try
			{
				Font2 font = tr.Font;
				return new FontStyle
				{
					Name = font.Name,
					RGB = font.Fill.ForeColor.RGB,
					Size = font.Size,
					Bold = font.Bold,
					Italic = font.Italic,
					UnderlineStyle = font.UnderlineStyle,
				};
			}
			finally
			{
				Marshal.ReleaseComObject(tr);
			}
		}

		private void SetCellFont(TextRange2 tr, FontStyle fnt)
		{
			Font2 font = tr.Font;
			if (!string.IsNullOrEmpty(fnt.Name)) font.Name = fnt.Name;
			font.Fill.ForeColor.RGB = fnt.RGB;
			if (fnt.Size > 0) font.Size = fnt.Size;
			font.Bold = fnt.Bold;
			font.Italic = fnt.Italic;
			font.UnderlineStyle = fnt.UnderlineStyle;
		}

		private void SetCellFontSize(Cell cell, float size)
		{
			TextRange2 tr = GetCellTextRange(cell);
			if (size > 0) tr.Font.Size = size;
			Marshal.ReleaseComObject(tr);
		}

		private MsoParagraphAlignment GetCellAlignment(Cell cell)
		{
			TextRange2 tr = GetCellTextRange(cell);
			var alignment = tr.ParagraphFormat.Alignment;
			Marshal.ReleaseComObject(tr);
			return alignment;
		}

		private void SetCellAlignment(Cell cell, MsoParagraphAlignment alignment)
		{
			TextRange2 tr = GetCellTextRange(cell);
			tr.ParagraphFormat.Alignment = alignment;
			Marshal.ReleaseComObject(tr);
		}

		/// <summary>
		/// Calls the action for every cell; row i, column j.
		/// </summary>
		private void ForEachCell(Action<Microsoft.Office.Interop.PowerPoint.Table, Cell, int, int> action)
		{
			Microsoft.Office.Interop.PowerPoint.Table tbl = null;
			Rows rws = null;
			Columns cls = null;
			try
			{
				tbl = Shape.Table;
				rws = tbl.Rows;
				cls = tbl.Columns;
				for (int i = 1; i <= rws.Count; i++)
				{
					for (int j = 1; j <= cls.Count; j++)
					{
						Cell cl = tbl.Cell(i, j);
						try { action(tbl, cl, i, j); }
						finally { Marshal.ReleaseComObject(cl); }
					}
				}
			}
			catch (Exception ex) { ex.LogError(); }
			finally
			{
				if (cls != null) Marshal.ReleaseComObject(cls);
				if (rws != null) Marshal.ReleaseComObject(rws);
				if (tbl != null) Marshal.ReleaseComObject(tbl);
			}
		}

		private static int GetCellColor(Cell cl, out MsoFillType fillType)
		{
			Shape clShp = cl.Shape;
			var fill = clShp.Fill;
			fillType = fill.Visible == MsoTriState.msoTrue ? fill.Type : MsoFillType.msoFillBackground;
			int rgb = fill.ForeColor.RGB;
			Marshal.ReleaseComObject(fill);
			Marshal.ReleaseComObject(clShp);
			return rgb;
		}

		/// <summary>
		/// Records the colour every cell has now as its standard colour; points (row, column)
		/// limits the record to those cells.
		/// </summary>
		public void GetCellsStandard(List<POINT> points = null)
		{
			if (points == null) cellsColorStandard.Clear();
			ForEachCell((tbl, cl, i, j) =>
			{
				var pt = new POINT(i, j);
				if (points == null || points.Contains(pt))
					cellsColorStandard[pt] = new ColorProp(GetCellColor(cl, out _));
			});
		}

		/// <summary>
		/// Records the cells whose fill differs from their standard colour: solid colours by
		/// value, other fills by kind.
		/// </summary>
		public void GetCellsNoStandard(bool clear)
		{
			if (clear)
			{
				cellsColorNoStandard.Clear();
				cellsGradientNoStandard.Clear();
				cellsTextureNoStandard.Clear();
				cellsPatternNoStandard.Clear();
				cellsPictureNoStandard.Clear();
			}
			ForEachCell((tbl, cl, i, j) =>
			{
				var pt = new POINT(i, j);
				int rgb = GetCellColor(cl, out MsoFillType type);
				switch (type)
				{
					case MsoFillType.msoFillGradient: if (!cellsGradientNoStandard.Contains(pt)) cellsGradientNoStandard.Add(pt); break;
					case MsoFillType.msoFillTextured: if (!cellsTextureNoStandard.Contains(pt)) cellsTextureNoStandard.Add(pt); break;
					case MsoFillType.msoFillPatterned: if (!cellsPatternNoStandard.Contains(pt)) cellsPatternNoStandard.Add(pt); break;
					case MsoFillType.msoFillPicture: if (!cellsPictureNoStandard.Contains(pt)) cellsPictureNoStandard.Add(pt); break;
					default:
						if (cellsColorStandard.TryGetValue(pt, out ColorProp standard) && standard.RGB != rgb)
							cellsColorNoStandard[pt] = new ColorProp(rgb);
						break;
				}
			});
		}

		private void GetCellsBorders()
		{
			cellsBorders.Clear();
			ForEachCell((tbl, cl, i, j) => cellsBorders[new POINT(i, j)] = new BordersProps(cl));
		}

		public void ClearColorStandard()
		{
			cellsColorStandard.Clear();
		}

		/// <summary>
		/// Whether any cell has a colour of its own or a fill other than a solid colour.
		/// </summary>
		private bool IsHighlightOrSpecialFill(Microsoft.Office.Interop.PowerPoint.Table table)
		{
			return cellsColorNoStandard.Count > 0 || cellsGradientNoStandard.Count > 0 || cellsTextureNoStandard.Count > 0
				|| cellsPatternNoStandard.Count > 0 || cellsPictureNoStandard.Count > 0;
		}

		/// <summary>
		/// Redraws the table in its layout, or, without one, only its borders.
		/// </summary>
		private void UpdateTable()
		{
			if (IsStyleNone()) Update(Redraw.Borders);
			else UpdateXml(false);
		}

		private void SetTextsNoNull()
		{
			ForEachCell((tbl, cl, i, j) => SetCellTextNoNull(tbl, i, j));
		}

		/// <summary>
		/// Reads the table style's colour, font and alignment for the edge cells, the banded
		/// cells and the other cells from the table as PowerPoint draws it.
		/// </summary>
		private void GetStyleProperty()
		{
			ForEachCell((tbl, cl, i, j) =>
			{
				if (j != 1 || i > 3) return;
				int rgb = GetCellColor(cl, out _);
				var font = GetCellFont(cl);
				var alignment = GetCellAlignment(cl);
				if (i == 1) { rgbBord = rgb; styleFontBord = font; alignmentBord = alignment; }
				if (i == 2 || i == 1) { rgbBand = rgb; styleFontBand = font; alignmentBand = alignment; }
				if (i == 3 || i <= 2) { rgbNo = rgb; styleFontNo = font; alignmentNo = alignment; }
			});
		}

		/// <summary>
		/// Records the hyperlink of each cell text as (address, start, length).
		/// </summary>
		private void GetHyperlinksIdentity()
		{
			hyperlinksIdentity.Clear();
			ForEachCell((tbl, cl, i, j) =>
			{
				Shape clShp = cl.Shape;
				var tr = clShp.TextFrame.TextRange;
				var address = tr.ActionSettings[PpMouseActivation.ppMouseClick].Hyperlink.Address;
				if (!string.IsNullOrEmpty(address))
					hyperlinksIdentity[new POINT(i, j)] = new HyperlinkIdent(address, 1, tr.Length);
				Marshal.ReleaseComObject(clShp);
			});
		}

		private void SetHyperlinks()
		{
			ForEachCell((tbl, cl, i, j) =>
			{
				if (!hyperlinksIdentity.TryGetValue(new POINT(i, j), out HyperlinkIdent link)) return;
				Shape clShp = cl.Shape;
				var tr = clShp.TextFrame.TextRange.Characters(link.Start, link.Length);
				tr.ActionSettings[PpMouseActivation.ppMouseClick].Hyperlink.Address = link.Address;
				Marshal.ReleaseComObject(clShp);
			});
		}

		/// <summary>
		/// Finds the merged areas: cells that share one on-slide rectangle. True when there are any.
		/// </summary>
		private bool HasMergedOrSplitCells()
		{
			var seen = new HashSet<RectangleF>();
			mergedRects.Clear();
			ForEachCell((tbl, cl, i, j) =>
			{
				Shape clShp = cl.Shape;
				var rect = new RectangleF(clShp.Left, clShp.Top, clShp.Width, clShp.Height);
				Marshal.ReleaseComObject(clShp);
				if (!seen.Add(rect) && !mergedRects.Contains(rect)) mergedRects.Add(rect);
			});
			return mergedRects.Count > 0;
		}

		/// <summary>
		/// Merges again, after a transpose or reverse, the areas that were merged before it.
		/// </summary>
		private void MergeSplit(Microsoft.Office.Interop.PowerPoint.Table tbl, Dictionary<RectangleF, List<POINT>> mergedCells, Act act)
		{
			foreach (var points in mergedCells.Values.Select(p => ResetList(p, act)).Where(p => p.Count > 1))
			{
				Cell first = null, last = null;
				try
				{
					first = tbl.Cell(points.Min(p => p.X), points.Min(p => p.Y));
					last = tbl.Cell(points.Max(p => p.X), points.Max(p => p.Y));
					first.Merge(last);
				}
				catch (Exception ex) { ex.LogError(); }
				finally
				{
					if (last != null) Marshal.ReleaseComObject(last);
					if (first != null) Marshal.ReleaseComObject(first);
				}
			}
		}

		private static void DeleteAndReleaseShape(Shape shp)
		{
			try { shp.Delete(); }
			finally { Marshal.ReleaseComObject(shp); }
		}
	}
}
