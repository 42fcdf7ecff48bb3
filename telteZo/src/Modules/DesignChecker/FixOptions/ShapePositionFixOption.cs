/*
 * Fix option carrying a target box (left, top, width, height) and a rotation flag, all fixed at
 * construction; ToString shows the label instead of the numbers.
 */
namespace telteZo.Modules.DesignChecker.FixOptions
{
    public class ShapePositionFixOption : FixOption
    {
        public float Left
        {
            get;
            private set;
        }

        public float Top
        {
            get;
            private set;
        }

        public float Width
        {
            get;
            private set;
        }

        public float Height
        {
            get;
            private set;
        }

        public bool Rotated
        {
            get;
            private set;
        }

        public ShapePositionFixOption(string label, bool autoFix, float left, float top, float width, float height, bool rotated = true) : base(label, autoFix, false)
        {
            this.Left = left;
            this.Top = top;
            this.Width = width;
            this.Height = height;
            // Rotated is true unless the caller passes false.
            this.Rotated = rotated;
        }

        public override string ToString()
        {
            return Label;
        }
    }
}
