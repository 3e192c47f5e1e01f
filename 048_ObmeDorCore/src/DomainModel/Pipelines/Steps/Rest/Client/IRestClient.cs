/*
 * Takes an input data table and REST settings and returns a data table of fetched results.
 */
using System.Threading;
using Serilog;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest.Client
{
    public interface IRestClient
    {
        IDataTable FetchRestResults(IDataTable inputTable, RestSettings settings, ILogger logger, CancellationToken cancellationToken);
    }
}
