/*
 * Exposes a block arrow shape's head angle in degrees and shaft width in percent by converting to
 * and from its PowerPoint adjustment values, held as a COM reference released on Dispose. When the
 * adjustments cannot be counted or are too few, getters return 90 and 50 and setters do nothing.
 */
using System;
using telteZo.Helpers;
using telteZo.Modules.SmartElements.Forms;
using Microsoft.Office.Interop.PowerPoint;

namespace telteZo.Modules.SmartElements.Elements
{
	public class BlockArrowSmartElement : SmartElement
	{
		private Adjustments adjustments;

		public int Angle
		{
			get
			{
				int i = 0;
				try
				{
					i = adjustments.Count;
				}
				catch
				{
					//ignored
				}
				// Adjustment 2 holds half the head width over its length; the angle is twice its
				// arctangent in degrees, so 0.5 gives 2·45 = 90.
				return i > 1 ? (int) Math.Round(Math.Atan(0.5/adjustments[2])*360/Math.PI) : 90;
			}
			set
			{
				try
				{
					int i = 0;
					try
					{
						i = adjustments.Count;
					}
					catch
					{
						//ignored
					}
					if (i > 1) adjustments[2] = (float) (0.5/Math.Tan(value/2d/360d*2*Math.PI));
				}
				catch (Exception e)
				{
					UiHelpers.LogError(e);
				}
			}
		}

		public int Shaft
		{
			get
			{
				var i = 0;
				try
				{
					i = adjustments.Count;
				}
				catch
				{
					//ignored
				}
				return i > 0 ? (int) Math.Round(adjustments[1]*100) : 50;
			}
			set
			{
				var i = 0;
				try
				{
					i = adjustments.Count;
				}
				catch
				{
					//ignored
				}
				if (i > 0) adjustments[1] = value/100f;
			}
		}

		public BlockArrowSmartElement(Shape shp) : base(shp, false)
		{
			FormType = typeof (BlockArrowSmartElementsBar);
			adjustments = shp.Adjustments;
		}

		public override void Dispose()
		{
			if (adjustments != null)
			{
				try
				{
					System.Runtime.InteropServices.Marshal.ReleaseComObject(adjustments);
				}
				catch
				{
				}
				finally
				{
					adjustments = null;
				}
			}
			base.Dispose();
		}
	}
}
