/*
 * Declares empty internal classes that have meaning only through their types.
 */
namespace GarmeFen.Portal.OptionItemTypes.TableOfContents.PageSizeOptions;

internal class Legal;

internal class Letter;

internal class A3;

internal class A4;

internal class A5;
