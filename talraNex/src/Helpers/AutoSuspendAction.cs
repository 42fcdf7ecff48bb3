
/*
 * Three actions, Start, Update and Stop, numbered one to three.
 */
namespace talraNex.Helpers
{
    public enum AutoSuspendAction
    {
        Start = 1,
        Update = 2,
        Stop = 3
    }
}
