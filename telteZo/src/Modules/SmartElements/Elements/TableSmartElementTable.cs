/*
 * Wraps a table's header, footer and banding settings, stored either as attributes on a table XML
 * element or, when there is none, in six boolean flags. Each count and banding property checks
 * xTable on every call, so the same accessors work in both modes; in flag mode counts collapse to
 * 0 or 1. CreateTable switches an instance to XML mode by building a fresh table element inside
 * the document.
 */
using System.Xml;
using telteZo.Core;
using telteZo.Helpers;
using Microsoft.Office.Interop.PowerPoint;
using Application = Microsoft.Office.Interop.PowerPoint.Application;
using Table = Microsoft.Office.Interop.PowerPoint.Table;
using System.Runtime.InteropServices;

namespace telteZo.Modules.SmartElements.Elements
{
	public class TableSmartElementTable
	{
		private SafeXmlDocument xDoc;
		private XmlElement xTable;

		/// <summary>
		/// These flags hold the live-table fallback state for this instance only.
		/// </summary>
		private bool FirstRow, LastRow, FirstCol, LastCol, HorizBanding, VertBanding;

		public TableSmartElementTable(SafeXmlDocument xDoc, XmlElement xTable)
		{
			this.xDoc = xDoc;
			// With a null xTable the instance starts in flag mode with every flag false, so all
			// counts read 0 and banding reads false.
			if (xTable != null)
			{
				this.xTable = xTable;
			}
		}

        public XmlElement XmlElement { get { return xTable; } }

		/// <summary>
		/// LayoutId has no flag fallback and needs a non-null xTable.
		/// </summary>
		public string LayoutId
		{
			get { return xTable.GetAttribute("layoutId"); }
			set { xTable.SetAttribute("layoutId", value); }
		}

		public int TopRows
		{
			// With an XML element, the defaults passed to ParseInt are 1 for top rows and 0 for
			// the other three counts.
			get { return xTable == null ? (FirstRow ? 1 : 0) : FileHelpers.ParseInt(xTable.GetAttribute("topRows"),1); }
			set
			{
				// In flag mode only presence survives: setting 3 stores true, and the getter then
				// returns 1.
				if (xTable != null) xTable.SetAttribute("topRows", value.ToString());
				else FirstRow = value > 0;
			}
		}
		public int BottomRows
		{
			get { return xTable == null ? (LastRow ? 1 : 0) : FileHelpers.ParseInt(xTable.GetAttribute("bottomRows"), 0); }
			set
			{
				if (xTable != null) xTable.SetAttribute("bottomRows", value.ToString());
				else LastRow = value > 0;
			}
		}
		public int LeftColumns
		{
			get { return xTable == null ? (FirstCol ? 1 : 0) : FileHelpers.ParseInt(xTable.GetAttribute("leftColumns"), 0); }
			set
			{
				if (xTable != null) xTable.SetAttribute("leftColumns", value.ToString());
				else FirstCol = value > 0;
			}
		}
		public int RightColumns
		{
			get { return xTable == null ? (LastCol ? 1 : 0) : FileHelpers.ParseInt(xTable.GetAttribute("rightColumns"), 0); }
			set
			{
				if (xTable != null) xTable.SetAttribute("rightColumns", value.ToString());
				else LastCol = value > 0;
			}
		}
		public bool BandedRows
		{
			// Both banding properties pass true as the ParseBool default when read from XML, and
			// they are written as "1" or "0".
			get { return xTable == null ? HorizBanding : FileHelpers.ParseBool(xTable.GetAttribute("bandedRows"), true); }
			set
			{
				if (xTable != null) xTable.SetAttribute("bandedRows", value ? "1" : "0");
				else HorizBanding = value;
			}
		}
		public bool BandedColumns
		{
			get { return xTable == null ? VertBanding : FileHelpers.ParseBool(xTable.GetAttribute("bandedColumns"), true); }
			set
			{
				if (xTable != null) xTable.SetAttribute("bandedColumns", value ? "1" : "0");
				else VertBanding = value;
			}
		}

		/// <summary>
		/// Snapshot of a live table's header, footer and banding flags, taken when no XML exists.
		/// Later setters only change this instance's flags, not the slide.
		/// </summary>
		public TableSmartElementTable(TableSmartElement smartElement)
		{
			xDoc = null;
			xTable = null;
			var table = (Table) smartElement.Shape.Table;
			FirstRow = table.FirstRow;
			LastRow = table.LastRow;
			FirstCol = table.FirstCol;
			LastCol = table.LastCol;
			HorizBanding = table.HorizBanding;
			VertBanding = table.VertBanding;
            Marshal.ReleaseComObject(table);
		}

		/// <summary>
		/// Replaces any existing table node, so the document keeps at most one /rendavo/table. The
		/// setters write into the new element before it is attached.
		/// </summary>
		public void CreateTable(string layoutId, int topRows, int bottomRows, int leftColumns, int rightColumns, bool bandedRows, bool bandedColumns)
		{
			// Requires an XML document with a /rendavo root; in flag mode xDoc is null and this
			// call throws.
			var tableNode = (XmlElement)xDoc.SelectSingleNode("/rendavo/table");
			if (tableNode != null)
			{
				tableNode.ParentNode.RemoveChild(tableNode);
			}
			xTable = xDoc.CreateElement("table");
			LayoutId = layoutId;
			TopRows = topRows;
			BottomRows = bottomRows;
			LeftColumns = leftColumns;
			RightColumns = rightColumns;
			BandedRows = bandedRows;
			BandedColumns = bandedColumns;
			xDoc.SelectSingleNode("/rendavo").AppendChild(xTable);
		}
	}
}
