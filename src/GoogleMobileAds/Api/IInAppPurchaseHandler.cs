namespace GoogleMobileAds.Api
{
    using UnityEngine;

    /// <summary>
    /// IInAppPurchaseHandler is implemented by bridge and
    /// registered via MobileAds.RegisterInAppPurchaseHandler.
    /// </summary>
    public interface IInAppPurchaseHandler
    {

        /// <summary>
        /// Android-only. If your app uses billing server to verify
        /// the in app purchase receipt, returns your public key so Admob
        /// SDK would send the server verification request on behalf of your app.
        /// Return null if your own billing server is used.
        /// </summary>
        /// <value>The android public key.</value>
        string AndroidPublicKey { get; }

        /// <summary>
        /// called when a rich media ad finished performing the in app purchase.
        /// Invoke <see cref="IInAppPurchaseResult.FinishPurchase">
        ///      FinishPurchase</see> if AndroidPublicKey returns null and
        /// your app wants Google Play billing service to automatically
        /// call consume after purchase (or subscription).
        /// </summary>
        /// <param name="result">IInAppPurchaseResult.</param>
        void OnInAppPurchaseFinished(IInAppPurchaseResult result);

        /// <summary>
        /// Must return whether the given SKU is a valid content of your app.
        /// </summary>
        /// <returns><c>true</c>, if valid, <c>false</c> otherwise.</returns>
        /// <param name="sku">SKU.</param>
        bool IsValidPurchase(string sku);
    }
} // namespace GoogleMobileAds.Api
