using System;
using System.Collections.Generic;
using GarmeFen.Resources.ImportExport;

namespace GarmeFen.Resources.Resolutions
{
    /// <summary>
    /// Makes one mapping provider per set of resource ids (the portal's Change Connections pane),
    /// passing on both mapping set factories, like ImportCubeMappingProviderFactory does per import.
    /// </summary>
    public class ResourceIdCubeMappingProviderFactory
    {
        private readonly IImportCubeMappingSetFactory _cubeMappingSetFactory;
        private readonly IModelServerMappingSetFactory _modelServerMappingSetFactory;

        public ResourceIdCubeMappingProviderFactory(IImportCubeMappingSetFactory cubeMappingSetFactory, IModelServerMappingSetFactory modelServerMappingSetFactory)
        {
            _cubeMappingSetFactory = cubeMappingSetFactory;
            _modelServerMappingSetFactory = modelServerMappingSetFactory;
        }

        public ResourceIdCubeMappingProvider Create(IEnumerable<Guid> resourceIds)
        {
            return new ResourceIdCubeMappingProvider(_cubeMappingSetFactory, _modelServerMappingSetFactory, resourceIds);
        }
    }
}
