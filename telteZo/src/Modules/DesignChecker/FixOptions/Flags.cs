/*
 * Fix actions as combinable bits: delete, clear and edit.
 */
using System;

namespace telteZo.Modules.DesignChecker.FixOptions
{
    [Flags]
    public enum Flags
    {
        None   = 0x00000000,
        Delete = 0x00000001,
        Clear  = 0x00000002,
        Edit   = 0x00000004,
    }
}
