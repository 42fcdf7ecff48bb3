using telteZo.Modules.DesignChecker.Findings;
using telteZo.Modules.DesignChecker.Model;
using System;


namespace telteZo.Modules.DesignChecker.Model
{
    [Flags]
    public enum FillLineFont
    {
        // Bitfield style values, for combinations
        // Can be combined using OR
        Fill = 1,                                 // 00000001
        /// <summary>
        /// Each value is one bit, so any subset fits in one field.
        /// </summary>
        Line = 2,                                 // 00000010
        Font = 4,                                 // 00000100
        All = Fill | Line | Font, // 00000111
    }
}
