/*
 * Bit flags; Default is zero, and combining both options gives 3.
 */
using System;


namespace telteZo.Modules.DesignChecker.Rules
{
    [Flags]
    public enum FontDisplayFormat
    {
        Default      = 0, // 0
        ShowFarEast  = 1, // 1
        ShowComplexScript = 2 // 2
    }
}
