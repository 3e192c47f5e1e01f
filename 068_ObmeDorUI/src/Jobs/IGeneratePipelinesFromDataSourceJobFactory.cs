/*
 * Public factory that creates the generate-pipelines job from a configured data source and the add
 * options.
 */
using ObmeDor.Core.Source;
using ObmeDor.UI.Jobs;

namespace ObmeDor.UI.Jobs
{
    public interface IGeneratePipelinesFromDataSourceJobFactory
    {
        IGeneratePipelinesFromDataSourceJob CreateJob(IConfiguredDataSource dataSource, IAddPipelinesOptions addPipelinesOptions);
    }
}
