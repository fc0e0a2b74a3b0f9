/// <summary>
/// Ad requests that each take a float percentage, for a banner (optionally with a suggested size),
/// an ad, or more games; each returns bool.
/// </summary>
public interface IPercentageAds {

    #region Methods

    bool ShowPercentageBanner(float percentage, BannerPosition bannerPosition, UnityEngine.Vector2 suggestedSize, bool showOnlyInSuggestedSize);

    bool ShowPercentageBanner(float percentage, BannerPosition bannerPosition);

    bool ShowPercentageAd(float percentage);

    bool ShowPercentageMoreGames(float percentage);
    #endregion
}
