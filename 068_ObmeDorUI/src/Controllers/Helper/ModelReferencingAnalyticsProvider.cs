/*
 * Finds the resources in an organization that depend on the model's database. A first search
 * matches resources whose connection names the model's database and whose metadata references
 * either the model's server or the model itself. The search then follows dependants transitively,
 * using one set of visited ids that starts with the model and server ids, so cycles and the model
 * itself end the walk. Results are deduplicated by Id, and the Resource variant loads each match
 * for reading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Controllers.Helper
{
    /// <summary>
    /// Finds analytics resources that reference the database the deployed Analytics Model uses
    /// </summary>
    public class ModelReferencingAnalyticsProvider : IModelReferencingAnalyticsProvider
    {
        private IModelResourceProvider _modelResourceProvider;
        private IUserResourceService _resourceService;
        private OrganizationId _organizationId;

        public ModelReferencingAnalyticsProvider(IModelResourceProvider modelResourceProvider, IUserResourceService resourceService, OrganizationId organizationId)
        {
            _modelResourceProvider = modelResourceProvider;
            _resourceService = resourceService;
            _organizationId = organizationId;
        }

        public IEnumerable<ResourceProperties> SearchAllReferencingAnalyticsResourceProperties()
        {
            var properties = _resourceService.SearchAllResourceProperties(_organizationId, CreateDatabaseNameFilter(), CreateModelServerOrModelResourceReferenceFilter()).ToList();

            // When the model has no server, Guid.Empty stands in for its id. The set is shared by
            // every starting resource, so a resource reached from one start is not expanded again
            // from another.
            var modelAndModelServer = new HashSet<Guid> { _modelResourceProvider.FindModelResource().Id, _modelResourceProvider.FindModelResource().ModelServerId ?? Guid.Empty };
            
            // The walk runs lazily when the result is enumerated. DistinctBy drops resources found
            // both directly and as dependants.
            return properties.Concat(properties.SelectMany(p => SearchAllReferencingAnalyticsResourcePropertiesRecurse(modelAndModelServer, p.Id)))
                .DistinctBy(r => r.Id);
        }

        /// <summary>
        /// If S has dependant A and A has dependant B, checking S yields A, then A yields B, and B
        /// yields nothing, giving A and B.
        /// </summary>
        private IEnumerable<ResourceProperties> SearchAllReferencingAnalyticsResourcePropertiesRecurse(HashSet<Guid> alreadyChecked, Guid toCheck)
        {
            if (alreadyChecked.Contains(toCheck))
            {
                return [];
            }
            alreadyChecked.Add(toCheck);

            // ToList runs the dependant search once before recursing into each result.
            var found = FindDependants(alreadyChecked, toCheck).ToList();
            return found.Concat(found.SelectMany(r => SearchAllReferencingAnalyticsResourcePropertiesRecurse(alreadyChecked, r.Id)));
        }

        private IEnumerable<ResourceProperties> FindDependants(HashSet<Guid> alreadyFound, Guid resourceToMatch)
        {
            // Filters out ids already visited at search time.
            return _resourceService.SearchAllResourceProperties(_organizationId, new DependentResourcesFilter(resourceToMatch))
                .Where(p => !alreadyFound.Contains(p.Id));
        }

        public IEnumerable<Resource> SearchAllReferencingAnalyticsResources()
        {
            // Issues one GetResourceForRead call per matched property as the sequence is
            // enumerated.
            return SearchAllReferencingAnalyticsResourceProperties().Select(r => _resourceService.GetResourceForRead(r.Id));
        }

        private ISearchFilter CreateDatabaseNameFilter()
        {
            // Casts the model's Data to IReadOnlyDatabaseOwner; an InvalidCastException results if
            // it does not implement it.
            return new ConnectionDatabaseFilter(((IReadOnlyDatabaseOwner)_modelResourceProvider.FindModelResource().Data).DatabaseName);
        }

        private ISearchFilter CreateModelServerOrModelResourceReferenceFilter() 
        {
            var model = _modelResourceProvider.FindModelResource();
            
            return SearchFilter.Or(
                new ModelServerReferenceFilter(model.ModelServerId ?? Guid.Empty),
                new ModelResourceReferenceFilter(model.Id));
        }
        
        class ModelServerReferenceFilter : SearchFilterBase
        {
            private readonly Guid _modelServerId;

            private const string ModelServerConnectionInfoPath =
                "/Connection/SerializableServerConnectionInfo/MicrosoftModelServerConnectionInfo";
            
            internal ModelServerReferenceFilter(Guid modelServerId)
            {
                _modelServerId = modelServerId;
            }

            /// <summary>
            /// The escaped braces leave a literal {0} placeholder, which pairs with the single
            /// value yielded by Parameters.
            /// </summary>
            protected override string XQuery => 
                "/r:" + Resource.SearchMetadataRoot + $"{ModelServerConnectionInfoPath}/ModelServerResourceReference[@Id = {{0}}]";

            protected override IEnumerable<object> Parameters
            {
                get
                {
                    // The "B" format writes the Guid in braces with hyphens.
                    yield return _modelServerId.ToString("B");
                }
            }
        }

        class ModelResourceReferenceFilter : SearchFilterBase
        {
            private readonly Guid _modelResourceId;

            internal ModelResourceReferenceFilter(Guid modelResourceId)
            {
                _modelResourceId = modelResourceId;
            }

            /// <summary>
            /// Same {0} placeholder scheme as ModelServerReferenceFilter, applied to the
            /// connection's model reference.
            /// </summary>
            protected override string XQuery =>
                $"/r:{Resource.SearchMetadataRoot}/Connection/ModelReference[@Id = {{0}}]";

            protected override IEnumerable<object> Parameters
            {
                get
                {
                    yield return _modelResourceId.ToString("B");
                }
            }
        }
    }

    public interface IModelReferencingAnalyticsProvider
    {
        /// <summary>
        /// Gets the analytics resources that reference the model
        /// </summary>
        IEnumerable<Resource> SearchAllReferencingAnalyticsResources();

        /// <summary>
        /// Gets the properties of the analytics resources that reference the model
        /// </summary>
        IEnumerable<ResourceProperties> SearchAllReferencingAnalyticsResourceProperties();
    }
}
