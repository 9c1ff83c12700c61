namespace GoogleMobileAds.Api
{
    /// <summary>
    /// IInAppPurchaseResult represents the product id that the rich media ad
    /// is trying to purchase. Usually contained in
    /// <see cref="IInAppPurchaseHandler.OnInAppPurchaseFinished">
    ///  OnInAppPurchaseFinished</see> callback.
    /// </summary>
    public interface IInAppPurchaseResult
    {

        /// <summary>
        /// Calling this function will tell the Google Play billing service
        /// to consume this product immediately after invoking.
        /// After a product is consumed, the product will no longer be owned
        /// by the user, and the user can make another in app purchase.
        /// After you consume purchase, your app will call IsValidPurchase again.
        /// </summary>
        void FinishPurchase();

        /// <summary>
        /// Gets the product identifier (SKU) that associated with this purchase.
        /// </summary>
        /// <value>The product identifier (SKU).</value>
        string ProductId { get; }
    }
} // namespace GoogleMobileAds.Api
