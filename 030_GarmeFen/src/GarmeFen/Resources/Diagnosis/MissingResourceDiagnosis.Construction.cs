using GarmeFen.Core.Resources;
using Pelvazo.Text;

namespace GarmeFen.Resources.Diagnosis
{
    /// <summary>
    /// The constructor <see cref="Diagnose"/> calls (the other half of this partial class is not in
    /// the tree): the technical message names the missing resource's id and the relationship, the
    /// advanced one its name.
    /// </summary>
    public partial class MissingResourceDiagnosis
    {
        private MissingResourceDiagnosis(IResourceReference resourceReference, MissingResourceRelationship relationship)
            : base("Missing resource {0} ({1}, {2})".FormatWith(resourceReference.Id, resourceReference.ResourceTypeName, relationship),
                GetAdvancedMessage(resourceReference.Name?.ToString()))
        {
            ResourceReference = resourceReference;
            Relationship = relationship;
        }
    }
}
