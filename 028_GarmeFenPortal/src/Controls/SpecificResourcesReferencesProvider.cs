using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Imports;
using Pelvazo.Collections;

namespace GarmeFen.Portal.Controls
{
    /// <summary>
    /// The references of the given resources (the Map Resources screen's selection and descendants), read for
    /// write so the dependents MapResourcesController rewrites are the user's copies (written from
    /// SpecificResourcesReferencesProviderFactory). Resources no longer there are skipped.
    /// </summary>
    public class SpecificResourcesReferencesProvider : ReferencesProviderBase
    {
        private readonly IReadOnlyList<Guid> _resourceIds;
        private readonly IUserResourceService _resourceService;

        public SpecificResourcesReferencesProvider(IReadOnlyList<Guid> resourceIds, IUserResourceService resourceService,
            IResourceTypeInfoManager resourceTypeInfoManager, ISystemResourceProvider systemResourceProvider)
            : base(resourceTypeInfoManager, systemResourceProvider)
        {
            _resourceIds = resourceIds;
            _resourceService = resourceService;
        }

        protected override IEnumerable<Resource> AllResources =>
            _resourceIds.Select(id => _resourceService.GetResourceForWrite(id)).NotNull();
    }
}
