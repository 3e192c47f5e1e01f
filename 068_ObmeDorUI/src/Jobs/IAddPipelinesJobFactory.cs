/*
 * Internal factory that creates the add-pipelines job for a data source and its options.
 */
using ObmeDor.Core.Source;
using ObmeDor.UI.Jobs;

namespace ObmeDor.UI.Jobs
{
    internal interface IAddPipelinesJobFactory
    {
        IAddPipelinesJob CreateJob(IConfiguredDataSource dataSource, IAddPipelinesOptions addPipelinesOptions);
    }
}
