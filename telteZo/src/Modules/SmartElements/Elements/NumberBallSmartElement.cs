using System;
using telteZo.Modules.SmartElements.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Marshal = System.Runtime.InteropServices.Marshal;
using telteZo.Helpers;

namespace telteZo.Modules.SmartElements.Elements
{
    /// <summary>
    /// A single numbered shape (an oval by default) whose text is the number.
    /// </summary>
    public class NumberBallSmartElement : SmartElement
    {
        private float size;

        public NumberBallSmartElement(Shape shp) : base(shp, false)
        {
            FormType = typeof(NumberBallSmartElementsBar);
            size = shp.Height;
        }

        public NumberBallSmartElement() : base()
        {
            Shape = SlideShapes.AddShape(MsoAutoShapeType.msoShapeOval, x, y, w, h);
            Shape.Name = "ball";
            size = h;
            MakeSmart(true, Shape);
            Number = 1;
            Format();
            SaveXml();
        }

        public int Number
        {
            get
            {
                var tf = Shape.TextFrame2;
                var tr = tf.TextRange;
                // Empty or non-numeric text reads as 0, because TryParse yields 0 on failure.
                int.TryParse(tr.Text, out int number);
                // Released innermost first, so the COM objects are not held until finalisation.
                Marshal.ReleaseComObject(tr);
                Marshal.ReleaseComObject(tf);
                return number;
            }
            set
            {
                var tf = Shape.TextFrame2;
                var tr = tf.TextRange;
                tr.Text = value.ToString();
                Marshal.ReleaseComObject(tr);
                Marshal.ReleaseComObject(tf);
            }
        }

        public MsoAutoShapeType AutoShapeType
        {
            get { return Shape.AutoShapeType; }
            set { Shape.AutoShapeType = value; }
        }

        /// <summary>
        /// Width and height; the shape keeps its centre.
        /// </summary>
        public float Size
        {
            get { return size; }
            set
            {
                // An unchanged value or a missing shape leaves both the shape and the cached size
                // alone.
                if (value == size || Shape == null) return;
                try
                {
                    // Height is used for both offsets, which assumes a square shape. Example:
                    // height 40 to 30 gives 5, so left and top move by 5 and the centre stays put.
                    float adjustment = (Shape.Height - value) / 2;
                    Shape.Left += adjustment;
                    Shape.Top += adjustment;
                    // While locked, setting Height would rescale Width. Unlocking lets both be set
                    // to the same value, and the lock is restored afterwards.
                    Shape.LockAspectRatio = MsoTriState.msoFalse;
                    Shape.Height = value;
                    Shape.Width = value;
                    Shape.LockAspectRatio = MsoTriState.msoTrue;
                    // Updated only after every step succeeds. On an exception the old size stays
                    // cached.
                    size = value;
                }
                catch (Exception ex)
                {
                    UiHelpers.LogError(ex);
                }
            }
        }
    }
}
