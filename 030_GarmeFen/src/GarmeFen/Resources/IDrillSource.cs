/*
 * A resource with a mutable list of drill targets. RemoveMissingTargets prunes targets that are
 * missing and reports them as diagnoses.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using GarmeFen.Resources.Diagnosis;

namespace GarmeFen.Resources
{
    public interface IDrillSource
    {
        List<ResourceReference<Resource>> DrillTargets { get; }

        IEnumerable<MissingResourceDiagnosis> RemoveMissingTargets();
    }
}
