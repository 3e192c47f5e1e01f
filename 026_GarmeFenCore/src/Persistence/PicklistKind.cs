/*
 * String or Integer kind of a picklist, marked JavaScriptEnum as Pelvazo.Picklist.
 */
namespace GarmeFen.Core.Persistence
{
    [Pelvazo.Attributes.JavaScriptEnum("Pelvazo.Picklist")]
    public enum PicklistKind
    {
        String,
        Integer
    }
}
