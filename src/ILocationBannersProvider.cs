/// <summary>
/// Contract for showing a banner at a named location and position, optionally with a suggested
/// size; both overloads return bool.
/// </summary>
public interface ILocationBannersProvider {

    #region Methods

    bool ShowBannerWithLocation(string location, BannerPosition bannerPosition, UnityEngine.Vector2 suggestedSize,
                                bool showOnlyInSuggestedSize);
   
    bool ShowBannerWithLocation(string location, BannerPosition bannerPosition);

    #endregion
}
