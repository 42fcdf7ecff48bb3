/*
 * Fix option that passes true as the third base argument; autoFix defaults to true.
 */
namespace telteZo.Modules.DesignChecker.FixOptions
{
    public class ShapeDeleteFixOption : FixOption
    {
        public ShapeDeleteFixOption(string label, bool autoFix = true) : base(label, autoFix, true)
        {
        }
    }
}
