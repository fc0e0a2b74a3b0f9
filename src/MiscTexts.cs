public static class MiscTexts
{
    public static readonly string localNotificationAwayMessage = "It's time to get Sideways! Your Epic Drift Car is warmed up waiting in the Garage...";
    /// <summary>
    /// The \n breaks set the on-screen line layout.
    /// </summary>
    public static readonly string levelEndZoneWarning = "TURN AROUND SOLIDER!!\nTHAT LAND OUT THERE HAS\nUNDETECTED MINES!";
}
