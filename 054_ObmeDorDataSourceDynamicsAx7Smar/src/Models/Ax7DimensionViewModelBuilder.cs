/*
 * Turns the financial dimensions that the dimensions provider reports for a configured data source
 * into view models for the dimension selection UI, sorted by name. Each view model takes the
 * encoded dimension code as its id and asks the pipeline resolver whether a pipeline already
 * exists for that dimension.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.FinancialDimensions;
using ObmeDor.DataSource.DynamicsAx7.Smart.ReportingDimensions.FinancialDimensions;
using ObmeDor.FinancialDimensionsUI;

namespace ObmeDor.DataSource.DynamicsAx7.Smart.Models
{
    public class Ax7DimensionViewModelBuilder
    {
        private readonly IDynamicsAx6And7FinancialDimensionPipelineResolver financialDimensionPipelineResolver;

        private readonly IDynamicsAxDimensions<DynamicsAx7Dimension> dimensionsProvider;

        public Ax7DimensionViewModelBuilder(IDynamicsAx6And7FinancialDimensionPipelineResolver financialDimensionPipelineResolver, IDynamicsAxDimensions<DynamicsAx7Dimension> dimensionsProvider)
        {
            this.financialDimensionPipelineResolver = financialDimensionPipelineResolver;
            this.dimensionsProvider = dimensionsProvider;
        }

        public async Task<IReadOnlyList<DimensionViewModel>> Build(IConfiguredDataSource dataSource, CancellationToken cancellationToken)
        {
            try
            {
                // The projection is lazy, so IsExisting is queried once per dimension only when
                // ToList runs. Because that happens inside the try, exceptions thrown by the
                // resolver are caught here too, as well as those from GetDimensions.
                return (from r in (await dimensionsProvider.GetDimensions(dataSource, cancellationToken).ConfigureAwait(continueOnCapturedContext: false)).Select((DynamicsAx7Dimension dimension) => new DimensionViewModel
                {
                    Id = dimension.Code.Encode(),
                    Name = dimension.Name,
                    IsExisting = financialDimensionPipelineResolver.IsPipelineCreated(dataSource, dimension)
                })
                    orderby r.Name
                    select r).ToList();
            }
            catch
            {
                // Any exception, including a cancellation raised through the token, returns an
                // empty list instead of propagating. A caller therefore sees a failed lookup
                // exactly as it sees a source with no dimensions.
                return Array.Empty<DimensionViewModel>();
            }
        }
    }
}
