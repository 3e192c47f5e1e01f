/*
 * Builds the list of dimension choices for a configured data source. It fetches the available
 * dimensions, labels each one and flags those that already have a working pipeline built from
 * their dimension table. A dimension counts as existing only when the data source records a
 * matching enabled financial source dimension and that dimension's stored pipeline reference is
 * valid. The resolver must also confirm that the resolved pipeline came from that dimension's
 * table. The results come back sorted by display label.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsBcCloud.Smart;
using ObmeDor.DataSource.DynamicsBCCloud.Smart.Metadata;
using ObmeDor.FinancialDimensionsUI;

namespace ObmeDor.DataSource.DynamicsBCCloud.Smart.ReportingDimensions.FinancialDimensions
{
    public class DynamicsBcCloudDimensionViewModelBuilder
    {
        private readonly IDynamicsBcCloudFinancialDimensionPipelineResolver financialDimensionPipelineResolver;
        private readonly IDynamicsBcCloudDimensions availableDimensionsProvider;
        private readonly IPipelineReferenceFactory pipelineReferenceFactory;

        public DynamicsBcCloudDimensionViewModelBuilder(
            IDynamicsBcCloudFinancialDimensionPipelineResolver financialDimensionPipelineResolver,
            IDynamicsBcCloudDimensions availableDimensionsProvider,
            IPipelineReferenceFactory pipelineReferenceFactory)
        {
            this.financialDimensionPipelineResolver = financialDimensionPipelineResolver;
            this.availableDimensionsProvider = availableDimensionsProvider;
            this.pipelineReferenceFactory = pipelineReferenceFactory;
        }

        /// <summary>
        /// Each item is keyed by the dimension code, and its label combines name and code. A
        /// dimension named Region with code REG therefore shows as "Region (REG)". Sorting by label
        /// then orders by name first and code second.
        /// </summary>
        public async System.Threading.Tasks.Task<IReadOnlyList<DimensionViewModel>> Build(IConfiguredDataSource dataSource, System.Threading.CancellationToken cancellationToken)
        {
            var cachedDimensions = await availableDimensionsProvider.GetDimensions(dataSource, cancellationToken).ConfigureAwait(false);

            var newViewModels = new List<DimensionViewModel>(cachedDimensions.Count);
            foreach (var dimension in cachedDimensions)
            {
                newViewModels.Add(new DimensionViewModel
                {
                    Id = dimension.Code,
                    Name = $"{dimension.Name} ({dimension.Code})",
                    IsExisting = IsPipelineCreated(dataSource, dimension)
                });
            }

            return newViewModels.OrderBy(r => r.Name).ToArray();
        }

        /// <summary>
        /// Returns false at the first failed check: no matching recorded dimension, a disabled one,
        /// one with no pipeline, or an invalid reference. Only when every check passes does the
        /// resolver decide.
        /// </summary>
        private bool IsPipelineCreated(IConfiguredDataSource dataSource, DynamicsBcCloudDimension dimension)
        {
            var financialDimension = dataSource.KnownSourceDimensions.SourceDimensions.FirstOrDefault(
                d => IsMatchingFinancialDimension(d, dimension));
            if (financialDimension == null)
            {
                return false;
            }

            if (!financialDimension.IsEnabled || financialDimension.CreatedPipeline == null)
            {
                return false;
            }

            var pipelineReference = pipelineReferenceFactory.CreatePipelineReference(financialDimension.CreatedPipeline);
            if (pipelineReference.IsValid)
            {
                var pipeline = pipelineReference.Resolve();
                return financialDimensionPipelineResolver.IsFromDimensionTable(pipeline, dataSource, dimension);
            }

            return false;
        }

        /// <summary>
        /// Matching requires the financial type as well as a recorded Id equal to the dimension
        /// code, so a non-financial source dimension that shares the code is ignored.
        /// </summary>
        private static bool IsMatchingFinancialDimension(SourceDimension sourceDimension, DynamicsBcCloudDimension dimension)
        {
            return sourceDimension.DimensionType == SourceDimensionType.Financial && sourceDimension.Id == dimension.Code;
        }
    }
}
