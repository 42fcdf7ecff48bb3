/*
 * Holds one table border line segment: its two endpoints, line formatting (weight, dash style,
 * transparency, color settings), and flags for orientation, joining and deletion. Equals treats
 * two borders as the same segment when both endpoints match within EPSILON, ignoring formatting.
 * Covers checks whether this border spans another lying on the same horizontal or vertical line.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using DevExpress.XtraEditors;
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Helpers;
using telteZo.Resources;

namespace telteZo.Modules.ExpertTools
{
	public class TableBorder
	{
		/// <summary>
		/// Tolerance used for every coordinate match in Equals and Covers.
		/// </summary>
		public const float EPSILON = 0.1f;

		public PointF P1 { get; set; }
		public PointF P2 { get; set; }
		public float Weight { get; set; }
		public Microsoft.Office.Core.MsoLineDashStyle DashStyle { get; set; }
		public float Transparency { get; set; }
		public Microsoft.Office.Core.MsoColorType ColorType { get; set; }
		public Microsoft.Office.Core.MsoThemeColorIndex ObjectThemeColor { get; set; }
		public int RGB { get; set; }
		public float TintAndShade { get; set; }
		public float Brightness { get; set; }
		public bool Horizontal { get; set; }
		public bool Joined { get; set; }
		public bool Deleted { get; set; }
		public double Position { get; set; }

		/// <summary>
		/// Joined and Deleted are not set here, so they start false.
		/// </summary>
		public TableBorder(double position, PointF p1, PointF p2, bool horizontal, float weight, Microsoft.Office.Core.MsoLineDashStyle dashStyle, float transparency, Microsoft.Office.Core.MsoColorType colorType, Microsoft.Office.Core.MsoThemeColorIndex objectThemeColor, int rgb, float tintAndShade, float brightness)
		{
			this.Position = position;
			this.P1 = p1;
			this.P2 = p2;
			this.Weight = weight;
			this.DashStyle = dashStyle;
			this.Transparency = transparency;
			this.ColorType = colorType;
			this.ObjectThemeColor = objectThemeColor;
			this.RGB = rgb;
			this.TintAndShade = tintAndShade;
			this.Brightness = brightness;
			this.Horizontal = horizontal;
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}

			TableBorder b = obj as TableBorder;
			if (b == null)
			{
				return false;
			}

			// For example, (0,0)-(10,0) equals (0.05,0)-(10,0.09), even if weights or colors
			// differ.
			return Math.Abs(this.P1.X - b.P1.X) < EPSILON && Math.Abs(this.P1.Y - b.P1.Y) < EPSILON && Math.Abs(this.P2.X - b.P2.X) < EPSILON && Math.Abs(this.P2.Y - b.P2.Y) < EPSILON;
		}

		public bool Covers(TableBorder b)
		{
			// A Y shared by both ends of both borders is read as a horizontal line and is tested
			// before X, so a zero-length border matches this branch first.
			if (Math.Abs(this.P1.Y - b.P1.Y) < EPSILON && Math.Abs(this.P2.Y - b.P2.Y) < EPSILON && Math.Abs(this.P1.Y - this.P2.Y) < EPSILON)
			{
				// Span bounds are inclusive and exact, with no EPSILON: X 0..10 covers 2..8 and
				// 0..10, but not 2..10.05.
				return this.P1.X <= b.P1.X && this.P2.X >= b.P2.X;
			}
			else if (Math.Abs(this.P1.X - b.P1.X) < EPSILON && Math.Abs(this.P2.X - b.P2.X) < EPSILON && Math.Abs(this.P1.X - this.P2.X) < EPSILON)
			{
				// Same containment test as above, applied to Y for vertical lines.
				return this.P1.Y <= b.P1.Y && this.P2.Y >= b.P2.Y;
			}

			// Borders that are not on one shared row or column, such as a diagonal, never cover.
			return false;
		}
	}
}
