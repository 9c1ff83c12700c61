namespace GoogleMobileAds.Common
{
    using GoogleMobileAds.Api;

    /// <summary>
    /// IInAppPurchaseListener is invoked from mediation adapter event handlers
    /// to forward in-app purchase events.
    /// </summary>
    internal interface IInAppPurchaseListener
    {
        /// <summary>
        /// These mirror IInAppPurchaseHandler's callbacks by name and signature, so events pass
        /// straight through.
        /// </summary>
        void FireOnInAppPurchaseFinished(IInAppPurchaseResult result);

        bool FireIsValidPurchase(string sku);
    }
} // namespace GoogleMobileAds.Common
