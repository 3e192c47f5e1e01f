/*
 * Loads the model's roles once, on the first ModelRoles call, and returns the same list after
 * that. Each role that the sub-resource properties provider lists is loaded from the repository by
 * its id as a model role resource. It is then hydrated with the pipeline reference factory,
 * keeping the provider's order.
 */
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Security;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.DomainReferences;
using ObmeDor.UI.Resources.Repository;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObmeDor.UI.Helper {
    internal class ModelRolesProvider
        : IModelRolesProvider
    {
        private readonly Lazy<IReadOnlyList<IModelRole>> _rolesLazy;

        public ModelRolesProvider(
            IModelSubResourcePropertiesProvider modelSubResourcePropertiesProvider,
            IRepository repository,
            IModelRoleHydrater hydrater,
            IPipelineReferenceFactory pipelineReferenceFactory)
        {
            // The closure captures the constructor arguments, so the repository is not read until
            // first access. In its default mode, Lazy lets only one thread run the loader and
            // caches any exception it throws.
            _rolesLazy = new Lazy<IReadOnlyList<IModelRole>>(() => LoadModelRoles(modelSubResourcePropertiesProvider, repository, hydrater, pipelineReferenceFactory));
        }

        public IReadOnlyList<IModelRole> ModelRoles() => _rolesLazy.Value;

        private static IReadOnlyList<IModelRole> LoadModelRoles(
            IModelSubResourcePropertiesProvider modelSubResourcePropertiesProvider,
            IRepository repository,
            IModelRoleHydrater hydrater,
            IPipelineReferenceFactory pipelineReferenceFactory)
        {
            // ToArray runs every load now, so the cached value holds hydrated roles rather than a
            // deferred query.
            return modelSubResourcePropertiesProvider.Roles
                .Select(r => LoadRole(r, repository, hydrater, pipelineReferenceFactory))
                .ToArray();
        }

        private static IModelRole LoadRole(ResourceProperties roleResourceProperties, IRepository repository, IModelRoleHydrater hydrater, IPipelineReferenceFactory pipelineReferenceFactory)
        {
            return hydrater.Hydrate(
                repository.LoadResource<IModelRoleResource>(
                    roleResourceProperties.Id),
                pipelineReferenceFactory);
        }
    }
}
