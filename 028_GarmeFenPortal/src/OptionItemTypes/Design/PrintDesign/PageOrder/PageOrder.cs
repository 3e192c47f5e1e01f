/*
 * Declares empty internal classes; the class PageOrder has the same name as its enclosing
 * namespace.
 */
namespace GarmeFen.Portal.OptionItemTypes.Design.PrintDesign.PageOrder;

internal class PageOrder;

internal class DownThenOver;

internal class OverThenDown;
