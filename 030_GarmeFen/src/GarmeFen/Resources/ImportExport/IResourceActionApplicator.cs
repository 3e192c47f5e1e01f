/*
 * Applies one or more IResourceAction instances to the referenced resources as the system,
 * reporting progress through the supplied tracker.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using GarmeFen.Resources.Resolutions;

namespace GarmeFen.Resources.ImportExport
{
    public interface IResourceActionApplicator
    {
        /// <summary>
        /// Because actions is a params array, callers can list actions inline; passing none gives
        /// an empty array.
        /// </summary>
        void ApplyActionsAsSystem(IReadOnlyCollection<IResourceReference> resourceReferences, IProgressTracker progressTracker, params IResourceAction[] actions);
    }
}
