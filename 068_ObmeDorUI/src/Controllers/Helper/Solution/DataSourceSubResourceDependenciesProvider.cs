/*
 * Reports the dependencies of a data source resource as the ids of every model sub-resource whose
 * ParentId equals that data source's id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Contents;
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel.Dependencies;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Controllers.Helper.Solution
{
    public class DataSourceSubResourceDependenciesProvider : IResourceDependenciesProvider
    {
        private readonly DataSourceResource _dataSourceResource;
        private readonly ISolutionModelResources _solutionModelResources;

        public DataSourceSubResourceDependenciesProvider(
            DataSourceResource dataSourceResource,
            ISolutionModelResources solutionModelResources)
        {
            _dataSourceResource = dataSourceResource;
            _solutionModelResources = solutionModelResources;
        }

        /// <summary>
        /// The query runs again on each enumeration, so it follows the current contents of
        /// AllModelSubResources. When no sub-resource matches, the result is an empty sequence.
        /// </summary>
        public IEnumerable<Guid> Dependencies =>
            _solutionModelResources.AllModelSubResources
                .Where(r => r.ParentId == _dataSourceResource.Id)
                .Select(r => r.Id);
    }
}
