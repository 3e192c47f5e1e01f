/*
 * Declares three memberless internal classes that are used only as types.
 */
namespace GarmeFen.Portal.OptionItemTypes.SectionOptions;

internal class Header;

internal class Footer;

internal class PageNumber;
