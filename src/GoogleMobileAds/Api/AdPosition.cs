namespace GoogleMobileAds.Api
{
    /// <summary>
    /// An enumeration of possible ad positions
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Ad should be placed at the top of the screen.
        /// </summary>
        Top,
        /// <summary>
        /// Ad should be placed at the bottom of the screen.
        /// </summary>
        Bottom,
        /// <summary>
        /// Ad should be placed at the top-left of the screen.
        /// </summary>
        TopLeft,
        /// <summary>
        /// Ad should be placed at the top-right of the screen.
        /// </summary>
        TopRight,
        /// <summary>
        /// Ad should be placed at the bottom-left of the screen.
        /// </summary>
        BottomLeft,
        /// <summary>
        /// Ad should be placed at the bottom-right of the screen.
        /// </summary>
        BottomRight,
    }
}  // namespace GoogleMobileAds.Api
