/*
 * Unknown is -1, so default(ShortcutType) is EE, the 0 member.
 */
namespace telteZo.Shortcuts
{
    public enum ShortcutType
    {
        Unknown = -1,
        EE = 0,
        PPT = 1
    }
}
