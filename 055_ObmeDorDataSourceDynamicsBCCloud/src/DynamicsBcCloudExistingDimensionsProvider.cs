/*
 * Narrows a data source's dimensions to those whose financial dimension pipeline already exists in
 * the model. The class implements two provider interfaces and fetches every dimension from the
 * injected dimensions source. It then keeps only those that the pipeline resolver reports as
 * created for this read-only model and data source.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsBcCloud.Smart;
using ObmeDor.DataSource.DynamicsBCCloud.Smart.Metadata;
using ObmeDor.DataSource.DynamicsBCCloud.Smart.ReportingDimensions.FinancialDimensions;

namespace ObmeDor.DataSource.DynamicsBCCloud.Smart {
    public class DynamicsBcCloudExistingDimensionsProvider : IDynamicsBcCloudExistingDimensionsProvider, IDynamicsBcCloudAppliedDimensionsProvider {
        private readonly IReadOnlyModel                          model;
        private readonly IDynamicsBcCloudDimensions              dimensionsProvider;
        private readonly IDynamicsBcCloudFinancialDimensionPipelineResolver dimensionPipelineResolver;

        public DynamicsBcCloudExistingDimensionsProvider(IReadOnlyModel model, IDynamicsBcCloudDimensions dimensionsProvider, IDynamicsBcCloudFinancialDimensionPipelineResolver dimensionPipelineResolver) {
            this.model                   = model;
            this.dimensionPipelineResolver = dimensionPipelineResolver;
            this.dimensionsProvider      = dimensionsProvider;
        }

        public async Task<IEnumerable<DynamicsBcCloudDimension>> GetSelectedDimensions(IConfiguredDataSource dataSource, CancellationToken cancellationToken) {
            var allDimensions = await dimensionsProvider.GetDimensions(dataSource, cancellationToken).ConfigureAwait(false);
            // Where is deferred, so IsPipelineCreated runs when the caller enumerates the result,
            // not when the task completes, and each re-enumeration queries the resolver again.
            return allDimensions.Where(d => dimensionPipelineResolver.IsPipelineCreated(model, dataSource, d));
        }
    }
}
