/*
 * Declares two memberless internal classes that serve only as types.
 */
namespace GarmeFen.Portal.OptionItemTypes.TableOfContents.OrientationOptions;

internal class Portrait;

internal class Landscape;
