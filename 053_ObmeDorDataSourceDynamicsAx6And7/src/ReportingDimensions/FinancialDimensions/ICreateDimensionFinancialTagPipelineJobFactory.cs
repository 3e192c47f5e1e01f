/*
 * Declares a factory that builds an ICreatePipelineJob for one configured data source.
 */
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.FinancialDimensions
{
    public interface ICreateDimensionFinancialTagPipelineJobFactory
    {
        ICreatePipelineJob CreatePipelineJob(IConfiguredDataSource dataSource);
    }
}
