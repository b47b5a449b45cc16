/*
 * Lists guard states with explicit values: Calm 0, Alarmed 1, Fire 2.
 */
namespace Assets.Scripts
{
    /// <summary>Guard states</summary>
    public enum GuardState
    {
        Calm = 0,
        Alarmed = 1,
        Fire = 2
    }
}
