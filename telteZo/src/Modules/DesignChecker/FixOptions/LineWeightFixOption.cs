/*
 * Fix option holding a target line weight; ToString appends " pt", so a weight of 0.75 shows as
 * "0.75 pt" under a culture that uses a dot separator.
 */
namespace telteZo.Modules.DesignChecker.FixOptions
{
    public class LineWeightFixOption : FixOption
    {
        public float Weight
        {
            get;
            private set;
        }

        public LineWeightFixOption(string label, bool autoFix, float weight) : base(label, autoFix, false)
        {
            this.Weight = weight;
        }

        public override string ToString()
        {
            return $"{Weight} pt";
        }
    }
}
