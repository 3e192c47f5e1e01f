using GarmeFen.Core.Resources;

namespace GarmeFen.Resources.Diagnosis
{
    // The constructor of MissingResourceDiagnosis (Diagnose builds one per reference whose resource is gone); the
    // file holding it was not in the tree.
    public partial class MissingResourceDiagnosis
    {
        public MissingResourceDiagnosis(IResourceReference resourceReference, MissingResourceRelationship relationship)
            : base(
                $"{relationship}: the resource {resourceReference.Name?.Value} ({resourceReference.Id}) does not exist.",
                GetAdvancedMessage(resourceReference.Name?.Value))
        {
            ResourceReference = resourceReference;
            Relationship = relationship;
        }
    }
}
