/*
 * Declares three memberless internal classes that serve purely as types.
 */
namespace GarmeFen.Portal.OptionItemTypes.Display;

internal class ToggleTitles;

internal class Background;

internal class ClearBackground;
