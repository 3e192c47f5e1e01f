/*
 * Declares the asynchronous, cancellable creation of the IPipeline for one dimension of a
 * configured data source.
 */
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Source;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.FinancialDimensions
{
    public interface IDynamicsAxFinancialDimensionPipelineFactory
    {
        Task<IPipeline> CreateDimensionPipeline(IDynamicsAxDimension dimension, IConfiguredDataSource dataSource,
            CancellationToken cancellationToken);
    }
}
