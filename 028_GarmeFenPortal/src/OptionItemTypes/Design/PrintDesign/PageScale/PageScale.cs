/*
 * Declares internal classes that hold no state, so only their types can be referenced, for
 * instance through typeof.
 */
namespace GarmeFen.Portal.OptionItemTypes.Design.PrintDesign.PageScale;

internal class Scaling;

internal class NoScaling;

internal class FitAllToOnePage;

internal class FitRowsToOnePage;

internal class FitColumnsToOnePage;

internal class Custom;

internal class PagesWide;

internal class PagesTall;
