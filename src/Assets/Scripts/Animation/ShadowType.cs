namespace Assets.Scripts.Animation
{
    /// <summary>Represents type of avatar to draw shadow below</summary>
    public enum ShadowType
    {
        /// <summary>
        /// None means no shadow is drawn below the avatar.
        /// </summary>
        None = 0,
        Standing = 1,
        Sitting = 2,
        Reset = 3,
        Add = 4
    }
}
