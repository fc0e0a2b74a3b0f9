/// <summary>
/// Values returned by IVideoAds.Availability: instant, after caching, or impossible to verify.
/// </summary>
public enum PMVideoAvailability
{
    instant,
    after_cache,
    impossible_to_verify
}
