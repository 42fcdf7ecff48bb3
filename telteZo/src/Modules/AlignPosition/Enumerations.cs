/*
 * Direction and layout choices for multiplying and distributing shapes.
 */
using telteZo.Modules.AlignPosition;


namespace telteZo.Modules.AlignPosition
{
    public enum MultiplyAndDistributeDirection
    {
        Horizontal = 0,
        Vertical = 1
    }

    public enum MultiplyAndDistributeLayout
    {
        DrawingArea = 0,
        TargetArea = 1,
        KeepShapeSize = 2
    }
}
