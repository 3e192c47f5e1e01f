/*
 * Job contract that exposes the composite result of testing data source connections.
 */
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.Jobs
{
    public interface ITestDataSourceConnectionJob : IJob
    {
        CompositeTestConnectionResult TestConnectionResults { get; }
    }
}
