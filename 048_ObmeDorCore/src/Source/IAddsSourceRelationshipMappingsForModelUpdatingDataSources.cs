/*
 * Has the same AddMappings operation as the custom variant, but each implementation lists in
 * AppliesTo the data source package ids it handles, so a caller can select implementations by
 * package.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Analytics;
using Pelvazo.Attributes;
using ObmeDor.Core.DataSources;
using Pelvazo.Reflection;

namespace ObmeDor.Core.Source
{
	[RegisterAllImplementations]
	public interface IAddsSourceRelationshipMappingsForModelUpdatingDataSources
	{
		IEnumerable<DataSourcePackageId> AppliesTo { get; }
		Task AddMappings(IConfiguredDataSource dataSource, IDetectedRelationship relationship, CancellationToken cancellationToken);
	}
}
