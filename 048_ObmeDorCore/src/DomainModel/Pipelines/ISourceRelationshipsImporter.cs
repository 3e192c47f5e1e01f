/*
 * Asynchronous, cancellable import of source relationships for a pipeline whose loader reads from
 * a data-source table.
 */
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.Core.DomainModel.Pipelines
{
	public interface ISourceRelationshipsImporter
	{
		Task ImportSourceRelationships(IPipeline<IFromDataSourceTableLoader> pipeline, CancellationToken cancellationToken);
	}
}
