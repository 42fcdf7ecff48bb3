/*
 * Parses one table layout XML element into style nodes for each table region: header and footer
 * rows, edge columns, plain and banded rows and columns, cells where both bandings meet, and outer
 * borders. Each region's node is a clone of the layout's shared standard node merged with the
 * region's own node, so regions inherit defaults and override only what they set. The constructor
 * does all the work once. Afterwards the class only serves lookups, and the Get*Border helpers
 * pick a typed border out of any of the resulting region nodes.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using telteZo.Helpers;

namespace telteZo.Modules.SmartElements.Elements
{
	public class TableSmartElementLayout
	{
		public XmlElement XmlElement { get; private set; }
		public string Name { get { return XmlElement.GetAttribute("name"); } }
		public string Id { get { return XmlElement.GetAttribute("id"); } }

		public List<XmlElement> TopRows { get; private set; }
        public Dictionary<int,List<XmlElement>> TopRowsEdge { get; private set; }
		public List<XmlElement> BottomRows { get; private set; }
        public Dictionary<int,List<XmlElement>> BottomRowsEdge { get; private set; }
        public List<XmlElement> LeftColumns { get; private set; }
		public List<XmlElement> RightColumns { get; private set; }
		public XmlElement Row { get; private set; }
		public XmlElement BandedRow { get; private set; }
		/// <summary>
		/// Row borders use the RowColumn border type while the column getters below use ColumnRow;
		/// all four return null when their region node is null or has no matching border.
		/// </summary>
		public XmlElement RowBorders { get { return Row == null ? null : (XmlElement) Row.SelectSingleNode(string.Format("./borders/border[@type='{0}']", (int)BorderType.RowColumn)); } }
		public XmlElement BandedRowBorders { get { return BandedRow == null ? null : (XmlElement) BandedRow.SelectSingleNode(string.Format("./borders/border[@type='{0}']", (int)BorderType.RowColumn)); } }
		public XmlElement Column { get; private set; }
		public XmlElement BandedColumn { get; private set; }
		public XmlElement ColumnBorders { get { return Column == null ? null : (XmlElement)Column.SelectSingleNode(string.Format("./borders/border[@type='{0}']", (int)BorderType.ColumnRow)); } }
		public XmlElement BandedColumnBorders { get { return BandedColumn == null ? null : (XmlElement)BandedColumn.SelectSingleNode(string.Format("./borders/border[@type='{0}']", (int)BorderType.ColumnRow)); } }
		public XmlElement DoubleBandedCell { get; private set; }
		public Dictionary<BorderType, XmlElement> DoubleBandedCellBorders { get; private set; }
		public Dictionary<BorderType,XmlElement> TableBorders { get; private set; } 
		public Dictionary<BorderType, XmlElement> TableBordersStandard { get; private set; }
		/// <summary>
		/// Maxima cap how many entries each region list keeps; they stay 1 when the layout id is
		/// none, and 1 is also the fallback passed to ParseInt for each max attribute.
		/// </summary>
		public int TopRowsMax { get; private set; }
		public int BottomRowsMax { get; private set; }
		public int LeftColumnsMax { get; private set; }
		public int RightColumnsMax { get; private set; }

		public TableSmartElementLayout(XmlElement xLayout)
		{
			XmlElement = xLayout;
			TopRowsMax = BottomRowsMax = LeftColumnsMax = RightColumnsMax = 1;
			// A layout with id none keeps only its element and maxima of 1; every list, dictionary
			// and region node stays null, so callers must check before use.
			if (Id == "none") return;

			// From here the layout must contain a standard node and toprows, bottomrows,
			// leftcolumns and rightcolumns nodes, since each is dereferenced without a null check.
			var standard = (XmlElement) xLayout.SelectSingleNode("./standard");
			var topRowsStandard = XmlHelpers.MergeXmlElementsCloned(standard, (XmlElement)xLayout.SelectSingleNode("./toprows/standard"));
			var bottomRowsStandard = XmlHelpers.MergeXmlElementsCloned(standard, (XmlElement)xLayout.SelectSingleNode("./bottomrows/standard"));
			var leftColumnsStandard = XmlHelpers.MergeXmlElementsCloned(standard, (XmlElement)xLayout.SelectSingleNode("./leftcolumns/standard"));
			var rightColumnsStandard = XmlHelpers.MergeXmlElementsCloned(standard, (XmlElement)xLayout.SelectSingleNode("./rightcolumns/standard"));
			var bandedRowStandardNode = (XmlElement) xLayout.SelectSingleNode("row");
			Row = XmlHelpers.MergeXmlElementsCloned(standard, bandedRowStandardNode);
			var bandedevenrowStandardNode = (XmlElement) xLayout.SelectSingleNode("bandedrow");
			BandedRow = XmlHelpers.MergeXmlElementsCloned(standard, bandedevenrowStandardNode);
			var columnStandardNode = (XmlElement) xLayout.SelectSingleNode("column");
			Column = XmlHelpers.MergeXmlElementsCloned(standard, columnStandardNode);
			var bandedColumnStandardNode = (XmlElement) xLayout.SelectSingleNode("bandedcolumn");
			BandedColumn = XmlHelpers.MergeXmlElementsCloned(standard, bandedColumnStandardNode);
			var doubleBandedCellNode = (XmlElement) xLayout.SelectSingleNode("doublebandedcell");
			DoubleBandedCell = XmlHelpers.MergeXmlElementsCloned(standard, doubleBandedCellNode);
			TableBordersStandard = new Dictionary<BorderType, XmlElement>();
			// Standard table borders come straight from the shared standard node, one entry per
			// outer side that defines a border; sides without one are absent from the dictionary.
			var bSn = (XmlElement) standard.SelectSingleNode($"./borders/border[@type='{(int) BorderType.Top}']");
			if (bSn != null) TableBordersStandard.Add(BorderType.Top, bSn);
			bSn = (XmlElement) standard.SelectSingleNode($"./borders/border[@type='{(int) BorderType.Bottom}']");
			if (bSn != null) TableBordersStandard.Add(BorderType.Bottom, bSn);
			bSn = (XmlElement) standard.SelectSingleNode($"./borders/border[@type='{(int) BorderType.Left}']");
			if (bSn != null) TableBordersStandard.Add(BorderType.Left, bSn);
			bSn = (XmlElement) standard.SelectSingleNode($"./borders/border[@type='{(int) BorderType.Right}']");
			if (bSn != null) TableBordersStandard.Add(BorderType.Right, bSn);
			TableBorders = new Dictionary<BorderType, XmlElement>();
			var bSt = (XmlElement)topRowsStandard.SelectSingleNode($"/borders/border[@type='{(int)BorderType.Top}']");
			if (bSt != null) TableBorders.Add(BorderType.Top, bSt);
			bSt = (XmlElement) bottomRowsStandard.SelectSingleNode($"/borders/border[@type='{(int) BorderType.Bottom}']");
			if (bSt != null) TableBorders.Add(BorderType.Bottom, bSt);
			bSt = (XmlElement) leftColumnsStandard.SelectSingleNode($"/borders/border[@type='{(int) BorderType.Left}']");
			if (bSt != null) TableBorders.Add(BorderType.Left, bSt);
			bSt = (XmlElement) rightColumnsStandard.SelectSingleNode($"/borders/border[@type='{(int) BorderType.Right}']");
			if (bSt != null) TableBorders.Add(BorderType.Right, bSt);

			var topRowsNode = (XmlElement) xLayout.SelectSingleNode("./toprows");
			TopRowsMax = FileHelpers.ParseInt(topRowsNode.GetAttribute("max"), 1);
			TopRows = new List<XmlElement>();
            TopRowsEdge = new Dictionary<int, List<XmlElement>>();
			foreach (XmlElement tr in xLayout.SelectNodes("./toprows/toprow"))
			{
				// Each toprow is merged onto the top rows' standard, so a row inherits everything
				// it does not set itself.
				var toprowStandard = XmlHelpers.MergeXmlElementsCloned(topRowsStandard, tr);
				var index = FileHelpers.ParseInt(toprowStandard.GetAttribute("index"),0);
				// An edge row is an indexed row that also names a leftcolumn or rightcolumn; it
				// describes the corner cells of that row and never enters TopRows directly.
				var isEdgeRow = index > 0 && (toprowStandard.HasAttribute("leftcolumn") || toprowStandard.HasAttribute("rightcolumn"));
				if (index > 0 && !isEdgeRow)
				{
					// For each ordinary indexed row, all edge rows with the same index are
					// gathered and merged onto the ordinary row, so corners inherit that row's
					// formatting. Two ordinary rows sharing an index make the Add below throw,
					// because the key already exists.
					var edgeRows = new List<XmlElement>();
					foreach (XmlElement tre in xLayout.SelectNodes("./toprows/toprow"))
					{
						if (FileHelpers.ParseInt(tre.GetAttribute("index"), 0) == index)
						{
							if (tre.HasAttribute("leftcolumn") || tre.HasAttribute("rightcolumn"))
							{
								edgeRows.Add(XmlHelpers.MergeXmlElementsCloned(toprowStandard, tre));
							}
						}
					}
					TopRowsEdge.Add(index,edgeRows);
				}
				if (!isEdgeRow)
				{
					TopRows.Add(toprowStandard);
					// Only ordinary rows count toward the cap; e.g. with max 2, the loop stops
					// right after the second ordinary row and ignores any later rows in document
					// order.
					if (TopRows.Count >= TopRowsMax) break;
				}
			}
			var bottomRowsNode = (XmlElement)xLayout.SelectSingleNode("./bottomrows");
			BottomRowsMax = FileHelpers.ParseInt(bottomRowsNode.GetAttribute("max"), 1);
			BottomRows = new List<XmlElement>();
            BottomRowsEdge = new Dictionary<int, List<XmlElement>>();
			foreach (XmlElement tr in xLayout.SelectNodes("./bottomrows/bottomrow"))
			{
				// Bottom rows follow the same merge, edge-row grouping and cap rules as the top
				// rows.
				var bottomrowStandard = XmlHelpers.MergeXmlElementsCloned(bottomRowsStandard, tr);
				var index = FileHelpers.ParseInt(bottomrowStandard.GetAttribute("index"), 0);
				var isEdgeRow = index > 0 && (bottomrowStandard.HasAttribute("leftcolumn") || bottomrowStandard.HasAttribute("rightcolumn"));
                if (index > 0 && !isEdgeRow)
                {
	                var edgeRows = new List<XmlElement>();
	                foreach (XmlElement tre in xLayout.SelectNodes("./bottomrows/bottomrow"))
	                {
		                if (FileHelpers.ParseInt(tre.GetAttribute("index"), 0) == index)
		                {
			                if (tre.HasAttribute("leftcolumn") || tre.HasAttribute("rightcolumn"))
			                {
				                edgeRows.Add(XmlHelpers.MergeXmlElementsCloned(bottomrowStandard, tre));
			                }
		                }
	                }
	                BottomRowsEdge.Add(index, edgeRows);
                }
                if (!isEdgeRow)
				{
					BottomRows.Add(bottomrowStandard);
					if (BottomRows.Count >= BottomRowsMax) break;
				}
			}
			var leftColumnsNode = (XmlElement)xLayout.SelectSingleNode("./leftcolumns");
			LeftColumnsMax = FileHelpers.ParseInt(leftColumnsNode.GetAttribute("max"), 1);
			LeftColumns = new List<XmlElement>();
			foreach (XmlElement tr in xLayout.SelectNodes("./leftcolumns/leftcolumn"))
			{
				// Edge columns have no index grouping: each is merged onto its side's standard and
				// appended until the cap is reached.
				var leftcolumnStandard = XmlHelpers.MergeXmlElementsCloned(leftColumnsStandard, tr);
				LeftColumns.Add(leftcolumnStandard);
				if (LeftColumns.Count >= LeftColumnsMax) break;
			}
			var rightColumnsNode = (XmlElement)xLayout.SelectSingleNode("./rightcolumns");
			RightColumnsMax = FileHelpers.ParseInt(rightColumnsNode.GetAttribute("max"), 1);
			RightColumns = new List<XmlElement>();
			foreach (XmlElement tr in xLayout.SelectNodes("./rightcolumns/rightcolumn"))
			{
				var rightcolumnStandard = XmlHelpers.MergeXmlElementsCloned(rightColumnsStandard, tr);
				RightColumns.Add(rightcolumnStandard);
				if (RightColumns.Count >= RightColumnsMax) break;
			}
			// Double-banded cell borders are read from the raw doublebandedcell node, not the
			// merged DoubleBandedCell, so only borders that node itself marks visible with "1" are
			// kept.
			DoubleBandedCellBorders = new Dictionary<BorderType, XmlElement>();
			foreach (BorderType v in Enum.GetValues(typeof(BorderType)))
			{
				var bordersNode = (XmlElement)xLayout.SelectSingleNode($"./doublebandedcell/borders/border[@type='{(int)v}']");
				if (bordersNode != null && bordersNode.GetAttribute("visible") == "1") DoubleBandedCellBorders.Add(v, bordersNode);
				// Enum.GetValues yields values in order of their underlying values, so the loop
				// handles every border type up to and including the first one above 4 and skips
				// the rest.
				if ((int) v > 4) break;
			}
		}

		/// <summary>
		/// Looks up the border of the given type directly under the region node's borders child and
		/// returns null if that type is not defined there. The three methods below do the same for
		/// the other regions.
		/// </summary>
		public XmlElement GetTopRowBorder(XmlElement xTopRow, BorderType borderType)
		{
			return (XmlElement)xTopRow.SelectSingleNode($"borders/border[@type='{(int)borderType}']");
		}

		public XmlElement GetBottomRowBorder(XmlElement xBottomRow, BorderType borderType)
		{
			return (XmlElement)xBottomRow.SelectSingleNode($"borders/border[@type='{(int)borderType}']");
		}

		public XmlElement GetLeftColumnBorder(XmlElement xLeftColumn, BorderType borderType)
		{
			return (XmlElement)xLeftColumn.SelectSingleNode($"borders/border[@type='{(int)borderType}']");
		}

		public XmlElement GetRightColumnBorder(XmlElement xRightColumn, BorderType borderType)
		{
			return (XmlElement) xRightColumn.SelectSingleNode($"borders/border[@type='{(int) borderType}']");
		}
	}
}
