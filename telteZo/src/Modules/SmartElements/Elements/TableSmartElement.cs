/*
 * Keeps a PowerPoint table shape in line with layout and style rules stored as XML in the shape's
 * "rendavo_table_xml" tag. The constructor reads that tag, or loads the current style's Tables.xml
 * when the tag gives no root element, then picks a layout by id and builds the Table and Layout
 * wrappers. Update trims the header and footer row and column counts to the real table size and
 * then calls UpdateXml. UpdateXml first computes the inner range in firstRow, lastRow, firstCol
 * and lastCol, which the cell and border passes read, and ends by calling SaveXml to write the tag
 * back. COM objects fetched here are released with Marshal.ReleaseComObject, and exceptions are
 * swallowed by empty catch blocks, so one failing cell does not stop a pass.
 */
using telteZo.Helpers;
using telteZo.Modules.SmartElements.Forms;
using telteZo.Properties;
using telteZo.Resources.Modules.SmartElements;
using telteZo.Styles;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Resources;
using System.Runtime.InteropServices;
using System.Timers;
using System.Windows.Forms;
using System.Xml;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace telteZo.Modules.SmartElements.Elements
{
	public partial class TableSmartElement : SmartElement
	{
		#region Fields
		/// <summary>
		/// Style file loaded through FileHelpers.LoadXmlDocumentInCurrentStyle when the shape's tag
		/// holds no usable XML.
		/// </summary>
		public const string TABLES_XML = "Tables.xml";

		private ResourceManager resources = telteZo.Resources.Modules.SmartElements.SmartElements.ResourceManager;

		/// <summary>
		/// Colour values passed to FormatCell and SetCellInStyle; SetInnerCells uses rgbBand on
		/// banded passes and rgbNo on plain ones.
		/// </summary>
		private int rgbBord;
		private int rgbBand;
		private int rgbNo;

		/// <summary>
		/// Paragraph alignment per cell group, centred unless changed; SetInnerCells chooses
		/// between alignmentBand and alignmentNo the same way it chooses the colour.
		/// </summary>
		private MsoParagraphAlignment alignmentBord = MsoParagraphAlignment.msoAlignCenter;
		private MsoParagraphAlignment alignmentBand = MsoParagraphAlignment.msoAlignCenter;
		private MsoParagraphAlignment alignmentNo = MsoParagraphAlignment.msoAlignCenter;

		private FontStyle styleFontBord;
		private FontStyle styleFontBand;
		private FontStyle styleFontNo;

		private Dictionary<POINT, ColorProp> cellsColorStandard = new Dictionary<POINT, ColorProp>();
		private Dictionary<POINT, ColorProp> cellsColorNoStandard = new Dictionary<POINT, ColorProp>();

		private List<POINT> cellsGradientNoStandard = new List<POINT>();
		private List<POINT> cellsTextureNoStandard = new List<POINT>();
		private List<POINT> cellsPatternNoStandard = new List<POINT>();
		private List<POINT> cellsPictureNoStandard = new List<POINT>();

		/// <summary>
		/// Border settings per cell; SetCellsBorders reapplies each entry through tbl.Cell(key.X,
		/// key.Y), so X is the row and Y the column.
		/// </summary>
		private Dictionary<POINT, BordersProps> cellsBorders = new Dictionary<POINT, BordersProps>();

		private Dictionary<POINT, HyperlinkIdent> hyperlinksIdentity = new Dictionary<POINT, HyperlinkIdent>();

		/// <summary>
		/// While this list is non-empty, UpdateXml adds the header and footer row and column
		/// indices to UpdateRows and UpdateColumns.
		/// </summary>
		List<RectangleF> mergedRects = new List<RectangleF>();

		private static System.Timers.Timer timer;

		/// <summary>
		/// Set to rows times columns at the end of UpdateXml and UpdateTableLayoutToNone; for
		/// example, 4 rows and 3 columns give 12.
		/// </summary>
		private int tableSize;
		/// <summary>
		/// These four fields hold the 1-based inner range that excludes header and footer rows and
		/// columns. They are shared state: UpdateXml or UpdateTableLayoutToNone must set them
		/// before SetInnerCells, SetRowBorders or SetColumnBorders read them.
		/// </summary>
		private int firstRow;
		private int lastRow;
		private int firstCol;
		private int lastCol;
		private int gradientErrors;
		private int textureErrors;
		private int pictureErrors;
		#endregion

		#region Properties
		public bool Updating { get; set; }

		/// <summary>
		/// Returns null when Doc is not loaded or has no /rendavo/layouts element.
		/// </summary>
		public XmlElement Layouts
		{
			get
			{
				if (Doc == null)
					return null;

				return Doc.SelectSingleNode(String.Format("/rendavo/layouts")) as XmlElement;
			}
		}

		public TableSmartElementLayout Layout { get; set; }

		public TableSmartElementTable Table { get; set; }

		public SafeXmlDocument Doc { get; set; }

		public List<int> UpdateRows { get; set; }

		public List<int> UpdateColumns { get; set; }

		public List<int> UpdateRowsNoStandard { get; set; }

		public List<int> UpdateColumnsNoStandard { get; set; }
		#endregion

		#region Constructors
		public TableSmartElement(Shape shp)
			: base(shp, false)
		{
			Tags tags = null;
			string xml = null;
			// Reading the tag is guarded, so a shape whose tags can't be read still builds; xml
			// then stays null.
			try
			{
				tags = shp.Tags;
				xml = tags["rendavo_table_xml"];
			}
			catch { }
			finally {
				if (tags != null)
				{
					Marshal.ReleaseComObject(tags);
				}
			}

			XmlElement xELayouts = null;
			// If parsing fails, xELayouts stays null, and the style fallback below decides Doc.
			if (!string.IsNullOrWhiteSpace(xml))
			{
				Doc = new SafeXmlDocument();
				try
				{
					Doc.LoadXml(xml);
					xELayouts = Doc.DocumentElement;
				}
				catch { }
			}

			// The style's Tables.xml replaces Doc only while a current style exists; otherwise Doc
			// keeps whatever the parsing step left.
			if (xELayouts == null && StyleManager.GetStyle(false) != null)
				Doc = FileHelpers.LoadXmlDocumentInCurrentStyle(TABLES_XML);

			// Reading LayoutId here can have side effects: its getter may set Layout and Table and
			// run a full Update.
			if (Doc != null && Layouts != null && !String.IsNullOrEmpty(LayoutId))
			{
				XmlElement xELayout = Doc.SelectSingleNode(String.Format("/rendavo/layouts/layout[@id='{0}']", LayoutId)) as XmlElement;
				// If the stored id matches no layout, the first layout element in document order
				// is adopted: its id is written onto the table element and Layout is built from
				// it.
				if (xELayout == null)
				{
					foreach (XmlElement xELay in Doc.SelectNodes("/rendavo/layouts/layout"))
					{
						if (xELay != null)
						{
							SetLayoutId(xELay.GetAttribute("id"));
							Layout = new TableSmartElementLayout(xELay);
							break;
						}
					}
				}
				else
					Layout = new TableSmartElementLayout(xELayout);
			}

			// Styled tables build their Table wrapper from the /rendavo/table element; style
			// "none" builds it from this element itself.
			if (!IsStyleNone())
			{
				XmlElement xETable = Doc.SelectSingleNode("/rendavo/table") as XmlElement;
				Table = new TableSmartElementTable(Doc, xETable);
			}
			else
				Table = new TableSmartElementTable(this);

			// Every update list starts with all rows and columns, so the first redraw covers the
			// whole table.
			Updating = false;
			UpdateRows = GetAllRows();
			UpdateColumns = GetAllColumns();
			UpdateRowsNoStandard = GetAllRows();
			UpdateColumnsNoStandard = GetAllColumns();

			FormType = typeof(TableSmartElementsBar);

			// In style "none", a Borders redraw in Update reapplies cellsBorders through
			// SetCellsBorders.
			if (IsStyleNone())
			{
				GetCellsBorders();
			}

			PowerPointHelpers.UndoFix();
		}
		#endregion

		#region Methods

		/// <summary>
		/// Only the attribute changes here; unlike the LayoutId setter, Table and Layout are not
		/// rebuilt.
		/// </summary>
		public void SetLayoutId(string id)
		{
			XmlElement xETable = Doc.SelectSingleNode("/rendavo/table") as XmlElement;
			xETable.SetAttribute("layoutId", id);
		}

		/// <summary>
		/// Resolution order is the table's layoutId attribute, then "none" if a layout with that id
		/// exists, then the first layout that has an id. In that last case the getter also sets
		/// Layout, creates a fresh Table and runs Update(Redraw.All), so a read can redraw the
		/// shape. It returns an empty string when no layout has an id.
		/// </summary>
		public string LayoutId
		{
			get
			{
				XmlElement xETable = Doc.SelectSingleNode("/rendavo/table") as XmlElement;
				if (xETable != null && xETable.HasAttribute("layoutId"))
					return xETable.GetAttribute("layoutId");

				if (Doc.SelectSingleNode(String.Format("/rendavo/layouts/layout[@id='{0}']", "none")) != null)
					return "none";

				string idLay = "";
				foreach (XmlElement xELay in Layouts)
				{
					if (xELay != null && xELay.HasAttribute("id"))
					{
						idLay = xELay.GetAttribute("id");
						Layout = new TableSmartElementLayout(xELay);
						break;
					}
				}

				if (!String.IsNullOrEmpty(idLay))
				{
					Table = new TableSmartElementTable(Doc, null);
					Table.CreateTable(idLay, 1, 0, 0, 0, true, false);
					Update(Redraw.All);
				}

				return idLay;
			}
			// The setter writes the attribute, then rebuilds Table from the table element and
			// Layout from the layout with the matching id.
			set
			{
				XmlElement xETable = Doc.SelectSingleNode("/rendavo/table") as XmlElement;
				xETable.SetAttribute("layoutId", value);
				
				Table = new TableSmartElementTable(Doc, xETable);

				XmlElement xELayout = Doc.SelectSingleNode(String.Format("/rendavo/layouts/layout[@id='{0}']", value)) as XmlElement;
				Layout = new TableSmartElementLayout(xELayout);
			}
		}

		/// <summary>
		/// Nothing is saved until both Table and Layout exist.
		/// </summary>
		public override void SaveXml()
		{
			if (Table == null || Layout == null)
				return;

			SafeXmlDocument doc = new SafeXmlDocument();

			XmlElement xERoot = doc.CreateElement("rendavo");
			doc.AppendChild(xERoot);

			XmlElement xELayouts = doc.CreateElement("layouts");
			xERoot.AppendChild(xELayouts);

			// The table element is imported shallowly, so its attributes are copied but not its
			// child nodes. The layout is imported deeply, so the saved XML holds only the active
			// layout.
			XmlElement xETable = doc.ImportNode(Table.XmlElement, false) as XmlElement;
			XmlElement xELayout = doc.ImportNode(Layout.XmlElement, true) as XmlElement;

			xELayouts.AppendChild(xELayout);
			xERoot.AppendChild(xETable);

			// Without a shape, the new document is dropped and Doc is left unchanged. With a
			// shape, Doc becomes the saved document, and later XPath lookups see only the one
			// layout.
			if (Shape != null && doc != null)
			{
				Tags tags = Shape.Tags;
				tags.Add("rendavo_table_xml", doc.OuterXml);
				Marshal.ReleaseComObject(tags);

				Doc = doc;
			}
		}

		/// <summary>
		/// In style "none", All or InStyle reapplies the style's look and All or Borders reapplies
		/// the stored borders. Styled tables go through UpdateXml instead.
		/// </summary>
		public void Update(Redraw redraw = Redraw.All)
		{
			if (IsStyleNone())
			{
				if (redraw == Redraw.All || redraw == Redraw.InStyle)
				{
					try
					{
						UpdateInStyle();
					}
					catch { }
				}

				if (redraw == Redraw.All || redraw == Redraw.Borders)
				{
					SetCellsBorders();
				}

				return;
			}

			Microsoft.Office.Interop.PowerPoint.Table tbl = null;
			Microsoft.Office.Interop.PowerPoint.Columns clmns = null;
			Microsoft.Office.Interop.PowerPoint.Rows rows = null;
			try
			{
				tbl = Shape.Table;
				if (!IsStandardSize(tbl))
				{
					rows = tbl.Rows;
					// Only one side is trimmed: the bottom when it has rows, otherwise the top.
					// For example, with 3 rows, TopRows 2 and BottomRows 2, BottomRows becomes 3 -
					// 2 = 1.
					if (Table.TopRows + Table.BottomRows > rows.Count)
					{
						if (Table.BottomRows > 0)
							Table.BottomRows = rows.Count - Table.TopRows;
						else if (Table.TopRows > 0)
							Table.TopRows = rows.Count - Table.BottomRows;
					}
					clmns = tbl.Columns;
					if (Table.LeftColumns + Table.RightColumns > clmns.Count)
					{
						if (Table.RightColumns > 0)
							Table.RightColumns = clmns.Count - Table.LeftColumns;
						else if (Table.LeftColumns > 0)
							Table.LeftColumns = clmns.Count - Table.RightColumns;
					}
				}

				SetTextsNoNull();

				// The lists are reset before UpdateXml, which compares their counts with the
				// table's to decide standardSize.
				UpdateRows = GetAllRows();
				UpdateColumns = GetAllColumns();

				// Only a Borders redraw skips the cell fill passes.
				UpdateXml(redraw == Redraw.Borders);
			}
			catch { }
			finally
			{
				if (rows != null)
					Marshal.ReleaseComObject(rows);

				if (clmns != null)
					Marshal.ReleaseComObject(clmns);

				if (tbl != null)
					Marshal.ReleaseComObject(tbl);
			}
		}

		public void UpdateXml(bool onlyBorders = false)
		{
			if (IsStyleNone())
				return;

			GetStyleProperty();
			Cursor.Current = Cursors.WaitCursor;

			bool standardSize = true;
			Microsoft.Office.Interop.PowerPoint.Table tbl = null;
			Microsoft.Office.Interop.PowerPoint.Columns clmns = null;
			Microsoft.Office.Interop.PowerPoint.Rows rows = null;
			try
			{
				tbl = Shape.Table;
				clmns = tbl.Columns;
				rows = tbl.Rows;
				// standardSize gates GetCellsStandard after saving. It stays true when the COM
				// calls fail before this line.
				standardSize = UpdateRows.Count == rows.Count && UpdateColumns.Count == clmns.Count;

				// Defaults come from PowerPoint's header and footer flags, and non-zero Table
				// counts override them. For example, with 5 rows and both row flags set, the range
				// is rows 2 to 4; with TopRows 2, firstRow becomes 3.
				firstRow = tbl.FirstRow ? 2 : 1;
				lastRow = tbl.LastRow ? rows.Count - 1 : rows.Count;
				firstCol = tbl.FirstCol ? 2 : 1;
				lastCol = tbl.LastCol ? clmns.Count - 1 : clmns.Count;
				if (Table.TopRows > 0)
					firstRow = 1 + Table.TopRows;
				if (Table.BottomRows > 0)
					lastRow = rows.Count - Table.BottomRows;
				if (Table.LeftColumns > 0)
					firstCol = 1 + Table.LeftColumns;
				if (Table.RightColumns > 0)
					lastCol = clmns.Count - Table.RightColumns;

				// A layout that allows no header rows pulls row 1 into the inner range and clears
				// PowerPoint's FirstRow flag; the next three checks do the same for the other
				// sides.
				if (Layout.TopRowsMax == 0)
				{
					firstRow = 1;
					tbl.FirstRow = false;
				}
				if (Layout.BottomRowsMax == 0)
				{
					lastRow = rows.Count;
					tbl.LastRow = false;
				}
				if (Layout.LeftColumnsMax == 0)
				{
					firstCol = 1;
					tbl.FirstCol = false;
				}
				if (Layout.RightColumnsMax == 0)
				{
					lastCol = clmns.Count;
					tbl.LastCol = false;
				}

				if (mergedRects.Count > 0)
				{
					if (tbl.FirstRow && !UpdateRows.Contains(1))
						UpdateRows.Add(1);

					if (tbl.FirstCol && !UpdateColumns.Contains(1))
						UpdateColumns.Add(1);

					if (tbl.LastRow && !UpdateRows.Contains(rows.Count))
						UpdateRows.Add(rows.Count);

					if (tbl.LastCol && !UpdateColumns.Contains(clmns.Count))
						UpdateColumns.Add(clmns.Count);
				}

				// A column rule takes precedence: Layout.Row is used only when the layout has no
				// Column element.
				bool only_Rows = Layout.Row != null;
				bool only_Columns = Layout.Column != null;
				bool banded_Rows = Layout.BandedRow != null && Table.BandedRows;
				bool banded_Columns = Layout.BandedColumn != null && Table.BandedColumns;

				if (!onlyBorders)
				{
					// With banding on, the plain pass starts at index 1 and steps by 2, and the
					// banded pass starts at 0 and steps by 2. Between them they alternate rows or
					// columns, and SollCellUpdate filters the indices.
					int startRow = banded_Rows ? 1 : 0;
					int startColumn = banded_Columns ? 1 : 0;

					if (only_Rows && !only_Columns)
						SetInnerCells(Layout.Row, false, false, startRow, startColumn);
					else if (only_Columns)
						SetInnerCells(Layout.Column, false, false, startRow, startColumn);

					if (banded_Rows)
						SetInnerCells(Layout.BandedRow, true, false);

					if (banded_Columns)
						SetInnerCells(Layout.BandedColumn, false, true);
				}

				// Borders are drawn even when onlyBorders is set. Outer table borders go last, so
				// they overwrite the edge lines set by the earlier passes.
				SetRowBorders();
				SetColumnBorders();
				if (banded_Rows && banded_Columns)
					SetDoubleBandedCells(onlyBorders);

				if (Table.LeftColumns != 0)
					SetLeftColumns(onlyBorders);
				if (Table.RightColumns != 0)
					SetRightColumns(onlyBorders);
				if (Table.TopRows != 0)
					SetTopRows(Table.TopRows, onlyBorders);
				if (Table.BottomRows != 0)
					SetBottomRows(Table.BottomRows, onlyBorders);

				// UpdateColumns is widened to every column around SetTableBorders and then
				// restored from a copy.
				List<int> foolCol = UpdateColumns.ToList();
				UpdateColumns = GetAllColumns();

				SetTableBorders();

				UpdateColumns = foolCol.ToList();

				tableSize = rows.Count * clmns.Count;
			}
			catch { }
			finally
			{
				if (rows != null)
					Marshal.ReleaseComObject(rows);

				if (clmns != null)
					Marshal.ReleaseComObject(clmns);

				if (tbl != null)
					Marshal.ReleaseComObject(tbl);
			}

			// SaveXml runs even when formatting threw, because the catch above swallows the error.
			SaveXml();

			if (standardSize)
				GetCellsStandard();

			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Unlike UpdateXml, this method takes the range and banding from PowerPoint's own flags,
		/// treats each header or footer as a single row or column, and does not save the XML.
		/// </summary>
		public void UpdateTableLayoutToNone()
		{
			GetStyleProperty();
			Cursor.Current = Cursors.WaitCursor;

			Microsoft.Office.Interop.PowerPoint.Table tbl = null;
			Microsoft.Office.Interop.PowerPoint.Columns clmns = null;
			Microsoft.Office.Interop.PowerPoint.Rows rows = null;
			try
			{
				tbl = Shape.Table;
				clmns = tbl.Columns;
				rows = tbl.Rows;

				firstRow = tbl.FirstRow ? 2 : 1;
				lastRow = tbl.LastRow ? rows.Count - 1 : rows.Count;
				firstCol = tbl.FirstCol ? 2 : 1;
				lastCol = tbl.LastCol ? clmns.Count - 1 : clmns.Count;

				bool banded_Rows = tbl.HorizBanding;
				bool banded_Columns = tbl.VertBanding;

				int startRow = banded_Rows ? 1 : 0;
				int startColumn = banded_Columns ? 1 : 0;

				// Layout.Row is used even when it is null; each cell then goes through
				// SetCellInStyle.
				SetInnerCells(Layout.Row, false, false, startRow, startColumn);

				// A null rule makes SetInnerCells apply the style's band colour, font and
				// alignment to the banded cells.
				if (banded_Rows)
					SetInnerCells(null, true, false);

				if (banded_Columns)
					SetInnerCells(null, false, true);

				SetRowBorders();
				SetColumnBorders();

				if (tbl.FirstCol)
					SetLeftColumns(false);
				if (tbl.LastCol)
					SetRightColumns(false);
				if (tbl.FirstRow)
					SetTopRows(1, false);
				if (tbl.LastRow)
					SetBottomRows(1, false);

				List<int> foolCol = UpdateColumns.ToList();
				UpdateColumns = GetAllColumns();

				SetTableBorders();

				UpdateColumns = foolCol.ToList();

				tableSize = rows.Count * clmns.Count;
			}
			catch { }
			finally
			{
				if (rows != null)
					Marshal.ReleaseComObject(rows);

				if (clmns != null)
					Marshal.ReleaseComObject(clmns);

				if (tbl != null)
					Marshal.ReleaseComObject(tbl);
			}

			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Stored border sets are reapplied cell by cell; a cell that fails is skipped and the loop
		/// continues.
		/// </summary>
		private void SetCellsBorders()
		{
			Microsoft.Office.Interop.PowerPoint.Table tbl = null;
			try
			{
				tbl = Shape.Table;
				foreach (POINT key in cellsBorders.Keys)
				{
					Microsoft.Office.Interop.PowerPoint.Cell cell = null;
					try
					{
						cell = tbl.Cell(key.X, key.Y);
						SetCellBorders(cell, cellsBorders[key]);
					}
					catch { }
					finally
					{
						if (cell != null)
							Marshal.ReleaseComObject(cell);
					}
				}
			}
			catch { }
			finally
			{
				if (tbl != null)
					Marshal.ReleaseComObject(tbl);
			}
		}

		/// <summary>
		/// Only the outer edges are styled: the top of row 1, the bottom of the last row, the left
		/// of column 1 and the right of the last column. Each side is drawn only when
		/// Layout.TableBorders lists it.
		/// </summary>
		private void SetTableBorders()
		{
			Microsoft.Office.Interop.PowerPoint.Table tbl = null;
			Microsoft.Office.Interop.PowerPoint.Columns clmns = null;
			Microsoft.Office.Interop.PowerPoint.Rows rows = null;
			try
			{
				tbl = Shape.Table;
				clmns = tbl.Columns;
				rows = tbl.Rows;
				Dictionary<BorderType, XmlElement> tableBorders = Layout.TableBorders;

				int i = 1;
				int j = 1;
				if (tableBorders.Keys.Contains(BorderType.Top))
				{
					j = 1;
					for (; j <= clmns.Count; j++)
					{
						// The FirstRow flag decides whether this edge uses the selected border set
						// or the standard one; the other sides pass LastRow, FirstCol and LastCol.
						SetCellTableBorders(tbl, i, j, BorderType.Top, tbl.FirstRow);
					}
				}
				if (tableBorders.Keys.Contains(BorderType.Bottom))
				{
					i = rows.Count;
					j = 1;
					for (; j <= clmns.Count; j++)
					{
						SetCellTableBorders(tbl, i, j, BorderType.Bottom, tbl.LastRow);
					}
				}
				if (tableBorders.Keys.Contains(BorderType.Left))
				{
					j = 1;
					i = 1;
					for (; i <= rows.Count; i++)
					{
						SetCellTableBorders(tbl, i, j, BorderType.Left, tbl.FirstCol);
					}
				}
				if (tableBorders.Keys.Contains(BorderType.Right))
				{
					j = clmns.Count;
					i = 1;
					for (; i <= rows.Count; i++)
					{
						SetCellTableBorders(tbl, i, j, BorderType.Right, tbl.LastCol);
					}
				}
			}
			catch { }
			finally
			{
				if (rows != null)
					Marshal.ReleaseComObject(rows);

				if (clmns != null)
					Marshal.ReleaseComObject(clmns);

				if (tbl != null)
					Marshal.ReleaseComObject(tbl);
			}
		}

		/// <summary>
		/// borderSelected picks Layout.TableBorders or Layout.TableBordersStandard. If the chosen
		/// set lacks this side, the lookup throws, the catch swallows it, and the cell keeps its
		/// line.
		/// </summary>
		private void SetCellTableBorders(Microsoft.Office.Interop.PowerPoint.Table tbl, int i, int j, BorderType type, bool borderSelected)
		{
			Microsoft.Office.Interop.PowerPoint.Cell cell = null;
			Microsoft.Office.Interop.PowerPoint.Borders borders = null;
			Microsoft.Office.Interop.PowerPoint.LineFormat lineForm = null;
			try
			{
				cell = tbl.Cell(i, j);
				borders = cell.Borders;
				Dictionary<BorderType, XmlElement> tableBorders = borderSelected ? Layout.TableBorders : Layout.TableBordersStandard;

				if (type == BorderType.Top)
				{
					lineForm = borders[PpBorderType.ppBorderTop];
					FormatLine(lineForm, tableBorders[BorderType.Top]);
				}
				else if (type == BorderType.Bottom)
				{
					lineForm = borders[PpBorderType.ppBorderBottom];
					FormatLine(lineForm, tableBorders[BorderType.Bottom]);
				}
				else if (type == BorderType.Left)
				{
					lineForm = borders[PpBorderType.ppBorderLeft];
					FormatLine(lineForm, tableBorders[BorderType.Left]);
				}
				else if (type == BorderType.Right)
				{
					lineForm = borders[PpBorderType.ppBorderRight];
					FormatLine(lineForm, tableBorders[BorderType.Right]);
				}
			}
			catch { }
			finally
			{
				// The line format is released before the borders collection, and the borders
				// before the cell.
				if (lineForm != null)
					Marshal.ReleaseComObject(lineForm);

				if (borders != null)
					Marshal.ReleaseComObject(borders);

				if (cell != null)
					Marshal.ReleaseComObject(cell);
			}
		}

		/// <summary>
		/// startRow and startColumn are start indices. The step is 2 for a banded pass or a nonzero start, and 1
		/// otherwise. Only cells inside lastRow and lastCol that SollCellUpdate accepts are
		/// changed.
		/// </summary>
		private void SetInnerCells(XmlElement xCell, bool bandedRow, bool bandedColumn, int startRow = 0, int startColumn = 0)
		{
			Microsoft.Office.Interop.PowerPoint.Table tbl = null;
			try
			{
				// Index 0 can appear when a pass starts at 0, and SollCellUpdate decides whether a
				// given index is formatted.
				tbl = Shape.Table;
				// Example: startRow 1 on a non-banded pass gives rows 1, 3, 5; startRow 0 with bandedRow gives
				// 0, 2, 4.
				int rowStep = !bandedRow && startRow == 0 ? 1 : 2;
				int columnStep = !bandedColumn && startColumn == 0 ? 1 : 2;

				for (int j = startColumn; j <= lastCol; j += columnStep)
				{
					for (int i = startRow; i <= lastRow; i += rowStep)
					{
						if (SollCellUpdate(i, j))
						{
							Microsoft.Office.Interop.PowerPoint.Cell cell = null;
							try
							{
								cell = tbl.Cell(i, j);
								// With a layout rule, FormatCell gets the group's colour, font
								// style and alignment; without one, SetCellInStyle applies the
								// same group values.
								if (xCell != null)
								{
									int color = bandedRow || bandedColumn ? rgbBand : rgbNo;
									FontStyle style = bandedRow || bandedColumn ? styleFontBand : styleFontNo;
									MsoParagraphAlignment align = bandedRow || bandedColumn ? alignmentBand : alignmentNo;
									FormatCell(cell, xCell, color, style, align);
								}
								else if (bandedRow || bandedColumn)
									SetCellInStyle(cell, rgbBand, styleFontBand, alignmentBand);
								else
									SetCellInStyle(cell, rgbNo, styleFontNo, alignmentNo);
							}
							catch { }
							finally
							{
								if (cell != null)
									Marshal.ReleaseComObject(cell);
							}
						}
					}
				}
			}
			catch { }
			finally
			{
				if (tbl != null)
					Marshal.ReleaseComObject(tbl);
			}
		}

		/// <summary>
		/// Top and bottom lines are drawn on the rows of the inner range, across the inner columns.
		/// A null rule removes those lines.
		/// </summary>
		private void SetRowBorders()
		{
			Microsoft.Office.Interop.PowerPoint.Table tbl = null;
			Microsoft.Office.Interop.PowerPoint.Rows rows = null;
			try
			{
				tbl = Shape.Table;
				rows = tbl.Rows;
				bool banded_Rows = Layout.BandedRowBorders != null && Table.BandedRows;
				XmlElement xCell = banded_Rows ? Layout.BandedRowBorders : xCell = Layout.RowBorders;
				// In banded mode the loop starts at 2 and steps by 2. For example, with 6 rows and
				// an inner range of 2 to 5, rows 2 and 4 get lines; without banding, rows 2 to 5
				// do.
				int rowStep = !banded_Rows ? 1 : 2;

				for (int j = firstCol; j <= lastCol; j++)
				{
					for (int i = rowStep; i <= rows.Count; i += rowStep)
					{
						// Rows outside firstRow..lastRow are skipped, so header and footer rows
						// keep their lines.
						if (i >= firstRow && i <= lastRow)
						{
							Microsoft.Office.Interop.PowerPoint.Cell cell = null;
							Microsoft.Office.Interop.PowerPoint.Borders borders = null;
							try
							{
								cell = tbl.Cell(i, j);
								borders = cell.Borders;
								if (xCell != null)
								{
									Microsoft.Office.Interop.PowerPoint.LineFormat lineForm = null;
									lineForm = borders[PpBorderType.ppBorderTop];
									FormatLine(lineForm, xCell);
									Marshal.ReleaseComObject(lineForm);
									lineForm = borders[PpBorderType.ppBorderBottom];
									FormatLine(lineForm, xCell);
									Marshal.ReleaseComObject(lineForm);
								}
								else
								{
									RemoveCellBorder(cell, PpBorderType.ppBorderTop);
									RemoveCellBorder(cell, PpBorderType.ppBorderBottom);
								}
							}
							catch { }
							finally
							{
								if (borders != null)
									Marshal.ReleaseComObject(borders);

								if (cell != null)
									Marshal.ReleaseComObject(cell);
							}
						}
					}
				}
			}
			catch { }
			finally
			{
				if (rows != null)
					Marshal.ReleaseComObject(rows);

				if (tbl != null)
					Marshal.ReleaseComObject(tbl);
			}
		}

		/// <summary>
		/// Left and right lines are drawn on the columns of the inner range, across the inner rows.
		/// A banded layout starts at column 2 and steps by 2, and a null rule removes the lines.
		/// </summary>
		private void SetColumnBorders()
		{
			Microsoft.Office.Interop.PowerPoint.Table tbl = null;
			Microsoft.Office.Interop.PowerPoint.Columns clmns = null;
			try
			{
				tbl = Shape.Table;
				clmns = tbl.Columns;
				bool banded_Columns = Layout.BandedColumnBorders != null && Table.BandedColumns;
				XmlElement xCell = banded_Columns ? Layout.BandedColumnBorders : Layout.ColumnBorders;
				int columnStep = !banded_Columns ? 1 : 2;

				for (int i = firstRow; i <= lastRow; i++)
				{
					for (int j = columnStep; j <= clmns.Count; j += columnStep)
					{
						// Columns outside firstCol..lastCol are skipped, so edge columns keep
						// their lines.
						if (j >= firstCol && j <= lastCol)
						{
							Microsoft.Office.Interop.PowerPoint.Cell cell = null;
							Microsoft.Office.Interop.PowerPoint.Borders borders = null;
							try
							{
								cell = tbl.Cell(i, j);
								borders = cell.Borders;
								if (xCell != null)
								{
									Microsoft.Office.Interop.PowerPoint.LineFormat lineForm = null;
									lineForm = borders[PpBorderType.ppBorderLeft];
									FormatLine(lineForm, xCell);
									Marshal.ReleaseComObject(lineForm);
									lineForm = borders[PpBorderType.ppBorderRight];
									FormatLine(lineForm, xCell);
									Marshal.ReleaseComObject(lineForm);
								}
								else
								{
									RemoveCellBorder(cell, PpBorderType.ppBorderLeft);
									RemoveCellBorder(cell, PpBorderType.ppBorderRight);
								}
							}
							catch { }
							finally
							{
								if (borders != null)
									Marshal.ReleaseComObject(borders);

								if (cell != null)
									Marshal.ReleaseComObject(cell);
							}
						}
					}
				}
			}
			catch { }
			finally
			{
				if (clmns != null)
					Marshal.ReleaseComObject(clmns);

				if (tbl != null)
					Marshal.ReleaseComObject(tbl);
			}
		}
		#endregion
	}
}
