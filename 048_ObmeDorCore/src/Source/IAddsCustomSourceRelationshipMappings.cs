/*
 * Asynchronously adds mappings for one detected relationship to a configured data source, under
 * cancellation. This internal interface has no AppliesTo list, unlike the public variant.
 */
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Warehouse;
using System.Threading;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DataSources;

namespace ObmeDor.Core.Source
{
	internal interface IAddsCustomSourceRelationshipMappings
	{
		Task AddMappings(IConfiguredDataSource dataSource, IDetectedRelationship relationship, CancellationToken cancellationToken);
	}
}
