/*
 * Turns a semicolon-separated ad sequence string into a list of Ad entries and hands them out in
 * turn, skipping entries whose daily show limit is used up. AdSequenceReader parses each entry,
 * optionally repeated by a count prefix, and builds one Ad per copy. Each Ad splits its text at
 * the first marker character into a name and a parameter tail, from which it reads a location,
 * alternatives, a percentage, a more-games flag and a daily limit. Daily limits are tracked per Ad
 * id, with the day stored in PlayerPrefs and the show counter kept in memory, so callers must
 * report shows through AdShowed. Every Ad name constructed is recorded in the static usedTags set.
 */
using System.Collections.Generic;
using ValvitixExtension;
using UnityEngine;

public class AdSequenceReader
{

    /// <summary>
    /// Shared by all readers: every Ad constructor adds its name here, including the empty and
    /// "Empty" names of the placeholder ads returned by GetNextAd and PeekNextAd.
    /// </summary>
    public static HashSet<string> usedTags = new HashSet<string>();

    /// <summary>
    /// Reports 0 until LoadAdSequence has created the list.
    /// </summary>
    public int Count {
        get
        {
            if (adQueue == null)
            {
                return 0;
            }
            else
            {
                return adQueue.Count;
            }
        }
    }

    public Ad this[int i]
    {
        get
        {
            return adQueue[i];
        }
    }

    /// <summary>
    /// Created only by LoadAdSequence; GetNextAd and PeekNextAd read its Count without a null
    /// check, so calling either before loading fails.
    /// </summary>
    protected List<Ad> adQueue;

    public AdSequenceReader()
    {
    }

    /// <summary>
    /// Each ';'-separated entry is either a bare ad text or "count-text"; for example
    /// "3-banner@top;video" yields three separate banner Ads followed by one video Ad, four in all.
    /// Calling it again discards the previous list.
    /// </summary>
    public virtual void LoadAdSequence(string sequence)
    {
        string[] splited = sequence.Split(';');

        adQueue = new List<Ad>();

        if (splited.Length > 0)
        {
            for (int i = 0; i != splited.Length; ++i)
            {
                // Consecutive or trailing semicolons give empty entries, which are skipped.
                if (splited[i] == null || splited[i] == string.Empty)
                {
                    continue;
                }

                string[] everyPart = splited[i].Split('-');
                // Entries with more than one '-' are dropped entirely.
                if (everyPart.Length == 0 || everyPart.Length > 2)
                {
                    continue;
                }
                if (everyPart.Length == 1)
                {
                    adQueue.Enqueue(new Ad(everyPart[0]));
                }
                else
                {
                    int adCount = 0;
                    // A non-numeric count drops the entry; a zero or negative count adds nothing
                    // because the loop never runs.
                    if (int.TryParse(everyPart[0], out adCount))
                    {
                        // Each copy is a new Ad with its own id, so each copy keeps its own daily
                        // counter and its own PlayerPrefs day keys.
                        for (int j = 0; j < adCount; j++)
                        {
                            adQueue.Enqueue(new Ad(everyPart[1]));
                        }
                    }
                    else
                    {
                        continue;
                    }
                }
            }
        }

        if (Logger.DEBUG)
        {
            Logger.Log("Sequence " + sequence + " is splitted to " + adQueue.Count + " parts");
        }
    }

    /// <summary>
    /// The returned ad is dequeued and enqueued again, so successive calls walk the sequence in
    /// order. No show is counted here; the caller must call AdShowed on the result for daily limits
    /// to advance.
    /// </summary>
    public virtual Ad GetNextAd()
    {
        if (adQueue.Count == 0)
        {
            return new Ad(string.Empty);
        }

        Ad next;

        int checkCount = 0;
        // LimitReached can reset a counter and rewrite the stored day, so this check has side
        // effects. The guard allows Count+1 rotations before giving up: with two limited entries,
        // checkCount goes 0, 1, 2 with a rotation each, and at 3 the placeholder is returned.
        while (adQueue.Peek().LimitReached())
        {
            if (checkCount > adQueue.Count)
            {
                // This placeholder has a non-empty name, so IsActive is true for it, unlike the
                // empty-name ad returned above.
                return new Ad("Empty");
            }
            next = adQueue.Dequeue();
            adQueue.Enqueue(next);

            ++checkCount;
        }

        next = adQueue.Dequeue();
        adQueue.Enqueue(next);

        return next;
    }

    /// <summary>
    /// Unlike GetNextAd, returns the head without checking its limit and without rotating.
    /// </summary>
    public virtual Ad PeekNextAd()
    {
        if (adQueue.Count == 0)
        {
            return new Ad(string.Empty);
        }

        return adQueue.Peek();
    }
}

public class Ad
{
    /// <summary>
    /// Any of these characters ends the name and each parameter value; '@', '&amp;', '%', '$' and
    /// '*' start the parameters read below.
    /// </summary>
    static readonly char[] separatos = new char[] { '!', '@', '#', '$', '%', '^', '&', '*', '|', '?', '+', '=' };
    /// <summary>
    /// Incremented on every construction, so an Ad's id, and therefore its PlayerPrefs keys,
    /// depends on how many Ads were created before it in this run.
    /// </summary>
    static int IdPull = 0;

    public string Name
    {
        get
        {
            return adName;
        }
    }
    public string Location
    {
        get
        {
            return adLocation;
        }
    }
    public string Params
    {
        get
        {
            return adParams;
        }
    }
    public string[] Alternative
    {
        get
        {
            return adAlternative;
        }
    }

    public bool AlwaysMoreGames
    {
        get
        {
            return alwaysMoreGames;
        }
    }

    public float Percentage
    {
        get
        {
            return percentage;
        }
    }

    public bool Forever
    {
        get
        {
            return forever;
        }
    }

    /// <summary>
    /// Only ads with a non-negative dayLimit are limited. On a new day IsSameDay stores today and
    /// the in-memory counter is reset, so the first check of a day allows the ad. Example: dayLimit
    /// 2 with counter 2 on the same day gives true.
    /// </summary>
    public bool LimitReached()
    {
        if (dayLimit >= 0)
        {
            if (IsSameDay())
            {
                if (dayLimit > counter)
                {
                    //show ad
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                counter = 0;
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// On a different day the counter restarts at 1, counting this show, and IsSameDay stores today
    /// as a side effect.
    /// </summary>
    public void AdShowed()
    {
        if (dayLimit >= 0)
        {
            if (IsSameDay())
            {
                ++counter;
            }
            else
            {
                counter = 1;
            }
        }
    }

    /// <summary>
    /// Missing keys default to -1 and never match, so the first check for an id stores today and
    /// returns false; any mismatch overwrites the stored date.
    /// </summary>
    private bool IsSameDay()
    {
        if (PlayerPrefs.GetInt("PM_SEQ_" + id + "_Y", -1) == System.DateTime.Today.Year)
        {
            if (PlayerPrefs.GetInt("PM_SEQ_" + id + "_M", -1) == System.DateTime.Today.Month)
            {
                if (PlayerPrefs.GetInt("PM_SEQ_" + id + "_D", -1) == System.DateTime.Today.Day)
                {
                    Debug.Log(System.DateTime.Today.Year + "." + System.DateTime.Today.Month + "." + System.DateTime.Today.Day);
                    return true;
                }
            }
        }

        SaveDay();
        return false;
    }
    private void SaveDay()
    {
        PlayerPrefs.SetInt("PM_SEQ_" + id + "_Y", System.DateTime.Today.Year);
        PlayerPrefs.SetInt("PM_SEQ_" + id + "_M", System.DateTime.Today.Month);
        PlayerPrefs.SetInt("PM_SEQ_" + id + "_D", System.DateTime.Today.Day);
    }

    /// <summary>
    /// Reads the digits after '*' up to the next marker. For "*3" the parse succeeds, dayLimit
    /// becomes 3 and false is returned; for "*" or "*x" dayLimit stays -1 and true is returned;
    /// without '*' the result is false with dayLimit -1.
    /// </summary>
    private bool GetForeverSymbol(out int dayLimit)
    {
        dayLimit = -1;

        int foreverInd = adParams.IndexOf('*');
        if (foreverInd == -1)
        {
            return false;
        }

        int symbol_ind = adParams.IndexOfAny(separatos, foreverInd + 1);
        if (symbol_ind == -1)
        {
            symbol_ind = adParams.Length;
        }
        if (!int.TryParse(adParams.Substring(foreverInd + 1, symbol_ind - foreverInd - 1), out dayLimit))
        {
            dayLimit = -1;
        }
        else
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Only the presence of '$' matters; anything after it is ignored here.
    /// </summary>
    private bool GetAlwaysMoreGames()
    {
        int moreGamesInd = adParams.IndexOf('$');
        if (moreGamesInd != -1)
        {
            return true;
        }

        return false;
    }

    private string GetLocation()
    {
        string location;
        int atInd = adParams.IndexOf('@');

        if (atInd == -1)
        {
            location = string.Empty;
        }
        else
        {
            int symbol_ind = adParams.IndexOfAny(separatos, atInd + 1);
            if (symbol_ind == -1)
            {
                symbol_ind = adParams.Length;
            }
            location = adParams.Substring(atInd + 1, symbol_ind - atInd - 1);
        }

        return location;
    }

    /// <summary>
    /// Unparsable values and values outside 0–100 become 0, and the result is scaled to a fraction:
    /// "%50" gives 0.5. float.TryParse here uses the current culture.
    /// </summary>
    private float GetPercentage()
    {
        float percentage;

        int perInd = adParams.IndexOf('%');

        if (perInd == -1)
        {
            percentage = 0f;
        }
        else
        {
            int symbol_ind = adParams.IndexOfAny(separatos, perInd + 1);
            if (symbol_ind == -1)
            {
                symbol_ind = adParams.Length;
            }

            if (!float.TryParse(adParams.Substring(perInd + 1, symbol_ind - perInd - 1), out percentage))
            {
                percentage = 0f;
            }
        }

        if (percentage < 0 || percentage > 100)
        {
            percentage = 0;
        }

        percentage /= 100f;

        return percentage;
    }

    /// <summary>
    /// First counts the '&amp;' markers to size the array, then takes each value from just after a
    /// marker to the next marker: "&amp;a&amp;b" gives {"a", "b"}, and "&amp;&amp;b" gives {"",
    /// "b"}.
    /// </summary>
    private string[] GetAlternatives()
    {
        int alternativeCount = 0;
        int foundAlternativeSymbol = adParams.IndexOf('&');
        while (foundAlternativeSymbol != -1)
        {
            ++alternativeCount;
            foundAlternativeSymbol = adParams.IndexOf('&', foundAlternativeSymbol + 1);
        }

        string[] oAlternative = new string[alternativeCount];

        int ind = 0;
        for (int i = 0; i != oAlternative.Length; ++i)
        {
            int alternativeInd = adParams.IndexOf('&', ind);
            if (alternativeInd == -1)
            {
                oAlternative[i] = string.Empty;
            }
            else
            {
                int symbol_ind = adParams.IndexOfAny(separatos, alternativeInd + 1);
                if (symbol_ind == -1)
                {
                    symbol_ind = adParams.Length;
                }

                oAlternative[i] = adParams.Substring(alternativeInd + 1, symbol_ind - alternativeInd - 1);
            }

            ind = alternativeInd + 1;
        }

        return oAlternative;
    }

    /// <summary>
    /// Afterwards Name is null, so IsActive turns false; the numeric fields and the day counter are
    /// kept.
    /// </summary>
    public void Clear()
    {
        adName = null;
        adLocation = null;
        adParams = null;
        adAlternative = null;
    }

    public bool IsActive
    {
        get
        {
            return (!string.IsNullOrEmpty(this.Name));
        }
    }

    private int id;

    private string adName;
    private string adLocation;
    private string[] adAlternative;
    private string adParams;

    private bool alwaysMoreGames;
    private float percentage;
    private bool forever;
    private int dayLimit;

    private int counter;

    public Ad(string name)
    {
        id = IdPull;
        ++IdPull;

        counter = 0;

        int ind = name.IndexOfAny(separatos);
        if (ind == -1)
        {
            adName = name;
            adParams = string.Empty;
            adAlternative = null;
            adLocation = string.Empty;
            alwaysMoreGames = false;
            percentage = 0;
            forever = false;
            dayLimit = -1;
        }
        else
        {
            adName = name.Substring(0, ind);
            adParams = name.Substring(ind);
            adLocation = string.Empty;
            adAlternative = null;
            alwaysMoreGames = false;
            percentage = 0;
            forever = false;
            dayLimit = -1;

            alwaysMoreGames = GetAlwaysMoreGames();
            adLocation = GetLocation();
            adAlternative = GetAlternatives();
            forever = GetForeverSymbol(out dayLimit);
            percentage = GetPercentage();
        }

        // Records each distinct name once in the shared set, logging it when debug logging is on.
        if (!AdSequenceReader.usedTags.Contains(adName))
        {
            if (Logger.DEBUG)
            {
                Logger.Log("USED TAG == " + adName);
            }
            AdSequenceReader.usedTags.Add(adName);
        }
    }
}
