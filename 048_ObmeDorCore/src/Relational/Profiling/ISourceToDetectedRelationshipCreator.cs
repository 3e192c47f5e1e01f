/*
 * Asynchronously converts one data source's SourceRelationship into a detected relationship. It
 * uses the data source id and an IFromDataSourcePipelineLookup passed in, under a cancellation
 * token.
 */
using NodaTime;
using ObmeDor.Core.DataSources;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.DataSource.Schema;
using System.Threading;
using System.Threading.Tasks;

namespace ObmeDor.Core.Relational.Profiling
{
	public interface ISourceToDetectedRelationshipCreator
	{
		Task<IDetectedRelationship> CreateDetectedRelationship(DomainObjectId dataSourceId, SourceRelationship sourceRelationship, IFromDataSourcePipelineLookup fromDataSourcePipelineLookup, CancellationToken cancellationToken);
	}
}
