/// <summary>
/// The feature groups that the review-availability checks in IPlatformPluginManager take as their
/// argument.
/// </summary>
public enum PMFunctionality
{
    banners,
    interestitials,
    videos,
    more_games,
    offer_walls,
    interactive_icons,
    game_center
}
