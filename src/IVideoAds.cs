/// <summary>
/// Video contract: check IsVideoAvailable or Availability, call ShowVideoForCoin, then learn the
/// outcome only through the success (int), fail or cancel events.
/// </summary>
public interface IVideoAds {

    #region Events

    event AdActionInt VideoWatchedWithSuccessEvent;
    event AdAction FailWhileWathchingVideoEvent;
    event AdAction VideoWatchingCaneceledEvent;

    #endregion

    #region Properties

    PMVideoAvailability Availability { get; }

    #endregion

    #region Methods

    bool IsVideoAvailable();

    void ShowVideoForCoin();

    #endregion
}
