/*
 * Declares two empty internal classes that are used as types.
 */
namespace GarmeFen.Portal.OptionItemTypes.ScorecardContextMenu;

internal class EditStatusIcons;

internal class RemoveLink;
