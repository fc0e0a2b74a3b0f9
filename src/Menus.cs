/// <summary>
/// The menus namespace that RetryLevelCommand and RetryLevelWithModeMenuCommand import.
/// </summary>
namespace Menus
{
}
