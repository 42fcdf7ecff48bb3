/*
 * Holds small value types for the table smart element: column and sort identifiers, hyperlink
 * spans and gradient stops. It also holds private snapshots of font, color and cell border
 * formatting and a comparer for sorting cell text. The border snapshots copy values out of
 * PowerPoint COM objects and release each one once read, so they outlive the cells they came from.
 * The comparer orders numeric text by value ahead of any non-numeric text.
 */
using telteZo.Helpers;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Core;
using System.Runtime.InteropServices;
using telteZo.Properties;
using System.Globalization;

namespace telteZo.Modules.SmartElements.Elements
{
	public class SortColumnIdent
	{
		public ColumnIdent Column { get; set; }
		public SortOrder Order { get; set; }

		public SortColumnIdent(string name, int number, SortOrder order)
		{
			Column = new ColumnIdent(name, number);
			Order = order;
		}
	}

	public class ColumnIdent
	{
		public string Name { get; set; }
		public int Number { get; set; }

		public ColumnIdent(string name, int number)
		{
			Name = name;
			Number = number;
		}
	}

	public class HyperlinkIdent
	{
		public string Address { get; set; }
		public int Start { get; set; }
		public int Length { get; set; }

		public HyperlinkIdent(string address, int start, int length)
		{
			Address = address;
			Start = start;
			Length = length;
		}
	}

	public class GradientStopProp
	{
		public int RGB { get; set; }
		public float Position { get; set; }
		public float Transparency { get; set; }
		public float Brightness { get; set; }
		public int Index { get; set; }

		public GradientStopProp(int rgb, float position, float transparency = 0f, int index = -1, float brightness = 0f)
		{
			RGB = rgb;
			Position = position;
			Transparency = transparency;
			Brightness = brightness;
			Index = index;
		}
		public override int GetHashCode()
		{
			return 1;
		}
	}

	public partial class TableSmartElement : SmartElement
	{
        private partial class FontStyle
        {
            /// <summary>
            /// Compares by value across name, color, size, bold, italic and underline; o must be a
            /// FontStyle, since the cast throws for any other type.
            /// </summary>
            public override bool Equals(object o)
            {
			    var f = (FontStyle) o;
			    return Name == f.Name && RGB == f.RGB && Size == f.Size && Bold == f.Bold && Italic == f.Italic && UnderlineStyle == f.UnderlineStyle;
            }

            /// <summary>
            /// Records, for each of the same six properties, whether this style differs from o, so
            /// callers can tell which attributes vary rather than only whether any do.
            /// </summary>
            public void SetNoEquals(object o)
            {
	            var f = (FontStyle)o;
	            NameNoEq = Name != f.Name;
                RGBNoEq = RGB != f.RGB;
                SizeNoEq = Size != f.Size;
                BoldNoEq = Bold != f.Bold;
                ItalicNoEq = Italic != f.Italic;
                UnderlineStyleNoEq = UnderlineStyle != f.UnderlineStyle;
			}

            /// <summary>
            /// Hashing on RGB alone stays consistent with Equals, because styles that are equal
            /// always share RGB.
            /// </summary>
            public override int GetHashCode()
            {
	            return RGB.GetHashCode();
            }
        }

        private class ColorProp
        {
           public int RGB { get; set; }

           public ColorProp(int rgb)
           {
               RGB = rgb;
           }

           public override bool Equals(object o)
           {
               var f = (ColorProp)o;
               return RGB == f.RGB;
           }

           public override int GetHashCode()
           {
               return RGB.GetHashCode();
           }
        }

		private class BordersProps : ICloneable
		{
			public BordersProp Top { get; set; }
			public BordersProp Left { get; set; }
			public BordersProp Bottom { get; set; }
			public BordersProp Right { get; set; }
			public BordersProp DiagonalDown { get; set; }
			public BordersProp DiagonalUp { get; set; }

			/// <summary>
			/// Reads the six border lines in a fixed order, copying each into a BordersProp and
			/// releasing its LineFormat before fetching the next. If any read throws, the exception
			/// is swallowed and the remaining sides stay null, while finally still releases the
			/// Borders collection.
			/// </summary>
			public BordersProps(Cell cl)
			{
				Borders brders = null;
				try
				{
					brders = cl.Borders;
					LineFormat brd = null;

					brd = brders[PpBorderType.ppBorderTop];
					Top = new BordersProp(brd);
					Marshal.ReleaseComObject(brd);

					brd = brders[PpBorderType.ppBorderLeft];
					Left = new BordersProp(brd);
					Marshal.ReleaseComObject(brd);

					brd = brders[PpBorderType.ppBorderBottom];
					Bottom = new BordersProp(brd);
					Marshal.ReleaseComObject(brd);

					brd = brders[PpBorderType.ppBorderRight];
					Right = new BordersProp(brd);
					Marshal.ReleaseComObject(brd);

					brd = brders[PpBorderType.ppBorderDiagonalDown];
					DiagonalDown = new BordersProp(brd);
					Marshal.ReleaseComObject(brd);

					brd = brders[PpBorderType.ppBorderDiagonalUp];
					DiagonalUp = new BordersProp(brd);
					Marshal.ReleaseComObject(brd);
				}
				catch { }
				finally
				{
					if (brders != null) Marshal.ReleaseComObject(brders);
				}
			}

			/// <summary>
			/// MemberwiseClone is shallow: the clone shares the same BordersProp instances, so
			/// changing a side's properties through one shows in both.
			/// </summary>
			public object Clone()
			{
				return MemberwiseClone();
			}
		}

		private class BordersProp
		{
			public float Weight { get; set; }
			public MsoLineStyle Style { get; set; }
			public MsoLineDashStyle DashStyle { get; set; }
			public int RGB { get; set; }
			public float Transparency { get; set; }
			public MsoTriState Visible { get; set; }

			public BordersProp(LineFormat lf)
			{
				Weight = lf.Weight;
				Style = lf.Style;
				DashStyle = lf.DashStyle;
				Transparency = lf.Transparency;

				var cf = lf.ForeColor;
				RGB = cf.RGB;
				Marshal.ReleaseComObject(cf);

				Visible = lf.Visible;
			}
		}

		class TableComparer : IComparer<string>
		{
			public string DecimalSeparator { get; private set; }

			public TableComparer(string decimalSeparator)
			{
				DecimalSeparator = decimalSeparator;
			}

			public int Compare(string a, string b)
			{
				// A comma separator selects German parsing, so "1.234,5" reads as 1234.5; any
				// other separator uses US rules with a dot as decimal point.
				var culture = DecimalSeparator == "," ? new CultureInfo("de") : new CultureInfo("en-US");
				var style = NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands;

				decimal aNum;
				var isNum = decimal.TryParse(a, style, culture, out aNum);

				decimal bNum;
				var isNum2 = decimal.TryParse(b, style, culture, out bNum);

				// Both numeric: compare by value, so "10" sorts after "9" where plain text order
				// would put it before. Only one numeric: that one sorts first, e.g. Compare("5",
				// "abc") is -1.
				if (isNum & isNum2)
				{
					if (aNum > bNum) return 1;
					if (aNum == bNum) return 0;
					if (aNum < bNum) return -1;
				}
				else
				{
					if (isNum) return -1;
					if (isNum2) return 1;
				}
				
				// Two non-numeric strings fall back to String.Compare, which uses the current
				// culture.
				return String.Compare(a, b);
			}
		}
	}
}
