/*
 * Brings domain references in a model's resources up to date with what the repository currently
 * resolves. RefreshDomainReferences opens a child lifetime scope that registers the model and a
 * model-based IModelResourceProvider, resolves an IRepository there, and walks the model's
 * descendant resources that are not published. Each pipeline, data source or process script
 * reference state is resolved by resource id and name. When a match is found that differs, the
 * state's resource id, name and domain id are overwritten. A resource is saved only if at least
 * one of its states changed.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using Pelvazo.DependencyInjection;
using ObmeDor.Core.DomainModel;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.Repository;

namespace ObmeDor.UI.Controllers.Helper.Solution.SolutionUpdating
{
    [InstancePerDependency]
    public class DomainReferenceRefresher : IDomainReferenceRefresher
    {
        private readonly ILifetimeScope _lifetimeScope;
        private readonly IResourceRepository _resourceRepository;
        private readonly IUserResourceService _resourceService;

        public DomainReferenceRefresher(ILifetimeScope lifetimeScope, IResourceRepository resourceSaver, IUserResourceService resourceService)
        {
            _lifetimeScope = lifetimeScope;
            _resourceRepository = resourceSaver;
            _resourceService = resourceService;
        }

        public void RefreshDomainReferences(ModelResource modelResource)
        {
            // Disposing the scope releases the repository and the model registration once the
            // refresh ends.
            using (ILifetimeScope scope = _lifetimeScope.BeginLifetimeScope(ConfigureLifetimeScope))
            {
                var resources = _resourceService.SearchDescendantResources(modelResource.Id).Where(resource => resource is not IPublishedResource);
                var repository = scope.Resolve<IRepository>();
                RefreshResourceReferencesInner(resources, repository);
            }

            void ConfigureLifetimeScope(ContainerBuilder builder)
            {
                builder.RegisterInstance(modelResource);
                builder.RegisterType<ModelResourceModelResourceProvider>().As<IModelResourceProvider>();
            }
        }

        private void RefreshResourceReferencesInner(IEnumerable<Resource> resources, IRepository repository)
        {
            // ToList runs RefreshState on every state before Any checks them. Without it, Any
            // would stop at the first changed state and leave later states unrefreshed.
            resources.Where(resource => resource.GetResourcePointers().OfType<IDomainReferenceState>().Select(state => RefreshState(state, repository)).ToList().Any(changed => changed)).ForEach(resource => _resourceRepository.SystemSave(resource));
        }

        private static bool RefreshState(IDomainReferenceState state, IRepository repository) =>
            state.Match(pipeline => RefreshReferenceState<PipelineResource>(repository, pipeline),
            dataSource => RefreshReferenceState<DataSourceResource>(repository, dataSource),
            processScript => RefreshReferenceState<ProcessScriptResource>(repository, processScript));

        private static bool RefreshReferenceState<TResource>(IRepository repository, IDomainReferenceState state) where TResource : Resource
        {
            IResourceInfo info = repository.Resolve<TResource>(state.ResourceId, state.Name);
            // An unresolved reference is left as it is and counts as unchanged.
            if (!info.Id.HasValue)
            {
                return false;
            }

            // For example, equal ids, name and domain id return false and cause no save. If only
            // the name differs, all three fields are rewritten and true is returned.
            if (state.ResourceId == info.Id.Value &&
                state.Name == info.Name &&
                state.Id == info.DomainId)
            {
                return false;
            }

            state.ResourceId = info.Id.Value;
            state.Name = info.Name;
            state.Id = info.DomainId;

            return true;
        }
    }
}
