/*
 * Adds an IsOverridden flag to the inherited policy update payload.
 */
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Models.Security
{
    [UsedInTypeScript]
    public class ResourcePolicyUpdateModel : PolicyUpdateModel
    {
        public bool IsOverridden { get; set; }
    }
}
