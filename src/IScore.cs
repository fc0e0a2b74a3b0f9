/// <summary>
/// Score contract: a writable final score and highscore and first flags, read-only star results,
/// and Calculate methods; the interface fixes no call order, so callers must run them explicitly.
/// </summary>
public interface IScore
{
    #region Properties

    int finalScore
    {
        get;
        set;
    }

    bool isHighscore
    {
        get;
        set;
    }

    bool isFirst
    {
        get;
        set;
    }

    bool AllStars
    {
        get;
    }

    int StarCount
    {
        get;
    }

    #endregion

    #region Methods

    void CalculatePoints();

    float CalculateStarsLimit();

    int CalculateStarsCount();

    int CalculateTimeScore();

    #endregion
}
