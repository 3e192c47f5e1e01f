/*
 * Contract that asynchronously fetches REST results for an endpoint from an input table and
 * returns them as a data table.
 */
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest
{
	public interface IRestClient
	{
		Task<DataTable> FetchRestResults(IDataTable inputTable, IRestEndpoint settings, CancellationToken cancellationToken);
	}
}
