/*
 * Node communication states; Initial is the default zero value.
 */
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Helpers.WebFarm;
    
[TypeScriptEnum("Pelvazo")]
public enum NodeCommunicationState
{
    Initial,
    Inactive,
    Active
}
