/*
 * Declares a single empty internal class that is used only as a type.
 */
namespace GarmeFen.Portal.OptionItemTypes.ContextMenu;

internal class MemberAction;
