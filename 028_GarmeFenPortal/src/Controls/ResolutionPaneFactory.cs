/*
 * Builds the resolution panes for a set of root resource ids. The review-calculations,
 * missing-members and validate panes receive the roots plus every descendant id found through the
 * resource service. The change-connections and map-resources panes instead save a view state in
 * the repository and receive only its key. InstancePerDependency gives each consumer its own
 * factory instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.ClientControls;
using GarmeFen.Portal.Controls.UserControls.Resolutions;
using GarmeFen.Resources;
using GarmeFen.Resources.Resolutions;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;
using ReviewCalculationsResolution = GarmeFen.Portal.ClientControls.ReviewCalculationsResolution;

namespace GarmeFen.Portal.Controls
{
    [InstancePerDependency]
    internal class ResolutionPaneFactory
    {
        public ResolutionPaneFactory(ResourceIdCubeMappingProviderFactory createResourceIdCubeMappingProviderFactory,
                                     IViewStateRepository viewStateRepository,
                                     IUserResourceService resourceService,
                                     IMapResourcesViewStateFactory mapResourcesViewStateFactory)
        {
            _createResourceIdCubeMappingProviderFactory = createResourceIdCubeMappingProviderFactory;
            _viewStateRepository = viewStateRepository;
            _resourceService = resourceService;
            _mapResourcesViewStateFactory = mapResourcesViewStateFactory;
        }

        public ChangeConnectionsPane ChangeConnectionsPane(IReadOnlyCollection<Guid> rootResourceIds)
        {
            // ResourcesAndDescendants is lazy, so the descendant searches run only when Create
            // enumerates the sequence.
            var resourceMappingProvider = _createResourceIdCubeMappingProviderFactory
                .Create(ResourcesAndDescendants(rootResourceIds));

            var viewStateKey = ViewStateKey.Generate();
            // Save comes before the pane is built because the pane holds only the key and needs
            // the stored state to be there.
            _viewStateRepository.Save(new MapConnectionsViewState(viewStateKey, resourceMappingProvider));

            return new ChangeConnectionsPane(viewStateKey);
        }

        public ReviewCalculationsPane ReviewCalculationsPane(IReadOnlyCollection<Guid> rootResourceIds)
        {
            return new(ResourcesAndDescendants(rootResourceIds));
        }

        public MapResourcesBootstrapPane MapResourcesPane(IReadOnlyCollection<Guid> rootResourceIds)
        {
            // Only the root ids go to this factory; no descendants are collected here.
            var viewState = _mapResourcesViewStateFactory.Create(rootResourceIds);
            _viewStateRepository.Save(viewState);

            return new MapResourcesBootstrapPane(viewState.ViewStateKey);
        }

        public MissingMembersPane MissingMembersPane(IReadOnlyCollection<Guid> rootResourceIds)
        {
            return new(ResourcesAndDescendants(rootResourceIds));
        }

        public ValidateResourcesPane ValidateResourcesPane(IReadOnlyCollection<Guid> rootResourceIds)
        {
            return new(ResourcesAndDescendants(rootResourceIds));
        }

        private IEnumerable<Guid> ResourcesAndDescendants(IReadOnlyCollection<Guid> rootResourceIds)
        {
            // Roots come first, then the descendants of each root in root order. Example: roots A
            // and B, where A has descendants C and D, give A, B, C, D. Nothing is de-duplicated,
            // so a root that is also another root's descendant appears twice. Each enumeration
            // repeats the service searches.
            return (rootResourceIds)
                .Concat(
                    rootResourceIds.SelectMany(id => _resourceService.SearchDescendantResourceProperties(id))
                                   .Select(p => p.Id));
        }

        private readonly ResourceIdCubeMappingProviderFactory _createResourceIdCubeMappingProviderFactory;
        private readonly IViewStateRepository                 _viewStateRepository;
        private readonly IUserResourceService                 _resourceService;
        private readonly IMapResourcesViewStateFactory        _mapResourcesViewStateFactory;
    }
}
