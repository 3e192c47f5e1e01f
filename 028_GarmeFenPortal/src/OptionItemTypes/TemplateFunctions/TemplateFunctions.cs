/*
 * Declares three empty internal classes that carry only type identity.
 */
namespace GarmeFen.Portal.OptionItemTypes.TemplateFunctions;

internal class CurrentMember;

internal class TimeHierarchy;

internal class HierarchyItem;
