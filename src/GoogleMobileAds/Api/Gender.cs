namespace GoogleMobileAds.Api
{
    /// <summary>
    /// An enumeration of ad targeting gender available in AdRequest.Builder.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Ad targeting gender is unknown.
        /// </summary>
        Unknown,
        /// <summary>
        /// Ad targeting gender is male.
        /// </summary>
        Male,
        /// <summary>
        /// Ad targeting gender is female.
        /// </summary>
        Female
    }
}  // namespace GoogleMobileAds.Api
