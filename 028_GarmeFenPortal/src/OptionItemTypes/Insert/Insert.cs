/*
 * Declares three empty internal classes; the class TableOfContents is distinct from the
 * TableOfContents namespace.
 */
namespace GarmeFen.Portal.OptionItemTypes.Insert;

internal class BlankPage;

internal class TableOfContents;

internal class SectionBreak;
