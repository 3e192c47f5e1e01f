/*
 * Prepared export set that reuses the base class's storage of resources and supporting resources
 * and reports the main resources as the selected ones.
 */
using System.Collections.Generic;
namespace GarmeFen.Core.Resources
{
    public class DirectlyPreparedExportResourceSet : DirectlyPreparedResourceSet, IPreparedExportResourceSet
    {
        public DirectlyPreparedExportResourceSet(IEnumerable<Resource> resources, IEnumerable<Resource> supportingResources) : base(resources, supportingResources)
        {
        }

        public IEnumerable<Resource> SelectedResources => Resources;
    }
}
