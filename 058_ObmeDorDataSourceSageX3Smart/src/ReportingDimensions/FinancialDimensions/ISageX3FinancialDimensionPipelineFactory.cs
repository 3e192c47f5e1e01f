// Written from SageX3FinancialDimensionPipelineFactory and its caller SageX3InitializeFinancialDimensionJob.
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Source;

namespace ObmeDor.DataSource.SageX3.Smart.ReportingDimensions.FinancialDimensions
{
    public interface ISageX3FinancialDimensionPipelineFactory
    {
        /// <summary>
        /// Creates (and adds to the model) the pipeline of one dimension, built from the pipeline over the
        /// dimensions table of the data source.
        /// </summary>
        IPipeline<IFromPipelineLoader> Create(SageX3Dimension dimension, IConfiguredDataSource dataSource);
    }
}
