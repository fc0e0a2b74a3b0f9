/// <summary>
/// Offer wall contract: ShowOfferWall and GetOfferWallPoints return void, so results arrive only
/// through events, as an int, an int and a string, or a plain failure.
/// </summary>
public interface IOfferWallProvider {
    #region Events

    event AdActionInt EndOfOfferWallEvent;
    event AdAction FailWhileOfferWallEvent;

    #region Extended Events

    event AdAction<int, string> GetOfferWallPointsEvent;
    event AdAction FailToGetOfferWallPointsEvent;

    #endregion
    #endregion

    #region Methods

    void ShowOfferWall();

    #region Extended functions

    void GetOfferWallPoints();

    #endregion
    #endregion
}
