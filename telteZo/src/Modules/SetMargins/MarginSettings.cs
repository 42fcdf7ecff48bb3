/*
 * Holds per-side margin rules and computes a new margin by stepping the current one to the next or
 * previous multiple of an increment, clamped to a minimum and maximum. Rules come either from XML
 * elements with increment, min and max attributes, or from fixed values where Min equals Max and
 * the increment is zero, so GetMargin returns that value directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

using telteZo.Helpers;

namespace telteZo.Modules.SetMargins {
	public class MarginSetting {

		public decimal Increment { get; private set; }
		public decimal Min { get; private set; }
		public decimal Max { get; private set; }

		public bool Increase { get; private set; }
		public bool Apply { get; private set; }

		public MarginSetting(XmlElement xMargin, bool increase, bool apply) {

			// Math.Abs makes a negative increment behave like its positive value; Min and Max
			// below are floored at zero.
			this.Increment = Math.Abs(FileHelpers.ParseDecimal(xMargin.GetAttribute("increment"), PowerPointHelpers.CentimetersToPoints(0.1M)));
			this.Min = Math.Max(FileHelpers.ParseDecimal(xMargin.GetAttribute("min"), 0.0M), 0.0M);
			this.Max = Math.Max(FileHelpers.ParseDecimal(xMargin.GetAttribute("max"), decimal.MaxValue), 0.0M);

			this.Increase = increase;
			this.Apply = apply;

		}

		public MarginSetting(decimal margin) {
			this.Increment = 0.0M;
			this.Min = margin;
			this.Max = margin;
			this.Increase = false;
			this.Apply = true;
		}

		public MarginSetting(decimal? margin) {
			this.Increment = 0.0M;
			this.Min = margin.GetValueOrDefault();
			this.Max = margin.GetValueOrDefault();
			this.Increase = false;
			// A null margin gives zero bounds and turns Apply off.
			this.Apply = margin != null;
		}
	}

	public class MarginSettings {

		public MarginSetting Left { get; private set; }
		public MarginSetting Top { get; private set; }
		public MarginSetting Right { get; private set; }
		public MarginSetting Bottom { get; private set; }

		public MarginSettings(XmlElement xMargins, bool increase, bool applyLeft, bool applyTop, bool applyRight, bool applyBottom) {

			// Each of the four child elements must exist, since a missing one yields null and the
			// MarginSetting constructor reads attributes from it.
			XmlElement xLeft = (XmlElement)xMargins.SelectSingleNode("left");
			XmlElement xTop = (XmlElement)xMargins.SelectSingleNode("top");
			XmlElement xRight = (XmlElement)xMargins.SelectSingleNode("right");
			XmlElement xBottom = (XmlElement)xMargins.SelectSingleNode("bottom");

			this.Left = new MarginSetting(xLeft, increase, applyLeft);
			this.Top = new MarginSetting(xTop, increase, applyTop);
			this.Right = new MarginSetting(xRight, increase, applyRight);
			this.Bottom = new MarginSetting(xBottom, increase, applyBottom);

		}

		public MarginSettings(decimal left, decimal top, decimal right, decimal bottom) {
			this.Left = new MarginSetting(left);
			this.Top = new MarginSetting(top);
			this.Right = new MarginSetting(right);
			this.Bottom = new MarginSetting(bottom);
		}

		public MarginSettings(decimal margin) {
			this.Left = new MarginSetting(margin);
			this.Top = new MarginSetting(margin);
			this.Right = new MarginSetting(margin);
			this.Bottom = new MarginSetting(margin);
		}

		public MarginSettings(decimal? left, decimal? top, decimal? right, decimal? bottom) {
			this.Left = new MarginSetting(left);
			this.Top = new MarginSetting(top);
			this.Right = new MarginSetting(right);
			this.Bottom = new MarginSetting(bottom);
		}

		public float GetMargin(float margin, MarginSetting setting) {

			if (setting.Increment > 0.0M) {

				decimal r = (decimal)margin;
				decimal i = setting.Increment;
				decimal n = setting.Min;
				decimal x = setting.Max;

				// Rounding to four places first keeps float noise such as 9.99999 / 5 from
				// flooring to 1 instead of 2. With increment 5: 12 gives 2, so 15 up or 5 down;
				// exactly 10 also gives 2, so it always moves a full step.
				decimal mult = Math.Floor(Math.Round(r / i, 4));
				if (setting.Increase == true) {
					mult = Math.Max(mult + 1.0M, 0.0M) * i;
				} else {
					mult = Math.Max(mult - 1.0M, 0.0M) * i;
				}

				// Min is applied last, so it wins if Min exceeds Max.
				return (float)Math.Max(Math.Min(mult, x), n);
			} else {
				// With a zero increment the current margin is ignored.
				return (float)setting.Min;
			}

		}

	}

}
