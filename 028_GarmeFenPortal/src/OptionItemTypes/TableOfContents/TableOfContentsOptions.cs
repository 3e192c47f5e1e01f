/*
 * Declares four memberless internal classes that are used purely as types.
 */
namespace GarmeFen.Portal.OptionItemTypes.TableOfContents;

internal class Edit;

internal class Margins;

internal class Orientation;

internal class PageSize;
