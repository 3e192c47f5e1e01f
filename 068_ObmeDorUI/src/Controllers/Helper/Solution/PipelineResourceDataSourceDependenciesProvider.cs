/*
 * Reports the data source a pipeline depends on. It asks the loader reference finder for the data
 * source referenced by the Loader in the pipeline's data, and yields that one id or none.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Dependencies;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Controllers.Helper.Solution
{
    public class PipelineResourceDataSourceDependenciesProvider : IResourceDependenciesProvider
    {
        private readonly PipelineResource _pipelineResource;
        private readonly Loader.LoaderDataSourceReferenceFinder _dataSourceReferenceFinder;

        public PipelineResourceDataSourceDependenciesProvider(PipelineResource pipelineResource, Loader.LoaderDataSourceReferenceFinder dataSourceReferenceFinder)
        {
            _pipelineResource = pipelineResource;
            _dataSourceReferenceFinder = dataSourceReferenceFinder;
        }

        public IEnumerable<Guid> Dependencies
        {
            get
            {
                // The lookup runs lazily on each enumeration. A null reference gives an empty
                // sequence rather than a null id.
                var dataSourceReference = _dataSourceReferenceFinder.GetLoaderDataSourceReference(_pipelineResource.Data.Loader);
                if (dataSourceReference != null)
                    yield return dataSourceReference.Id;
            }
        }
    }
}
