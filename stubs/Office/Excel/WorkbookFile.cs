// Stand-in for Excel's file reading and writing: the stand-in keeps workbooks in its own plain XML format
// (sheets, their cells' values with their types, and the cells' fills); an empty file opens as an empty workbook.
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Excel
{
    public static class WorkbookFile
    {
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        public static void Save(_Workbook wb, string fileName)
        {
            new XElement("workbook", wb.Worksheets.Select(s => new XElement("sheet",
                new XAttribute("name", s.Name),
                s.Grid.Values.Select(c => new XElement("cell",
                    new XAttribute("row", c.Row), new XAttribute("column", c.Column), new XAttribute("type", c.Value.GetType().FullName),
                    Convert.ToString(c.Value, Inv))),
                s.Interiors.Select(i => new XElement("interior",
                    new XAttribute("row", i.Key.Item1), new XAttribute("column", i.Key.Item2),
                    new XAttribute("color", Convert.ToInt32((object)i.Value.Color)), new XAttribute("colorIndex", Convert.ToInt32(i.Value.ColorIndex)),
                    i.Value.Pattern == null ? null : new XAttribute("pattern", Convert.ToInt32(i.Value.Pattern)),
                    i.Value.PatternColor == null ? null : new XAttribute("patternColor", Convert.ToInt32(i.Value.PatternColor))))))).Save(fileName);
        }

        public static Workbook Load(Application app, string fileName)
        {
            if (!System.IO.File.Exists(fileName))
                throw new System.Runtime.InteropServices.COMException("Sorry, we couldn't find " + fileName, unchecked((int)0x800A03EC));
            XElement root;
            try
            {
                root = new System.IO.FileInfo(fileName).Length == 0 ? new XElement("workbook") : XElement.Load(fileName);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException("Excel cannot open the file " + fileName + ": " + ex.Message, unchecked((int)0x800A03EC));
            }
            var wb = new Workbook(app, new CellGrid()) { FullName = System.IO.Path.GetFullPath(fileName) };
            foreach (var se in root.Elements("sheet"))
            {
                var sheet = se == root.Element("sheet") ? wb.Worksheets[1] : wb.Worksheets.Add();
                sheet.Name = (string)se.Attribute("name");
                foreach (var c in se.Elements("cell"))
                    sheet.Grid[(int)c.Attribute("row"), (int)c.Attribute("column")] = Convert.ChangeType(c.Value, Type.GetType((string)c.Attribute("type")), Inv);
                foreach (var i in se.Elements("interior"))
                    sheet.Interiors[((int)i.Attribute("row"), (int)i.Attribute("column"))] = new Interior
                    {
                        Color = (int)i.Attribute("color"),
                        ColorIndex = (int)i.Attribute("colorIndex"),
                        Pattern = (int?)i.Attribute("pattern"),
                        PatternColor = (int?)i.Attribute("patternColor"),
                    };
            }
            return wb;
        }
    }
}
