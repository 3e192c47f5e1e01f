/*
 * Declares a provider of linked virtual table ids for a table of a configured data source, where
 * AppliesTo names the data source packages it serves.
 */
using Pelvazo.Attributes;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.Source;

namespace ObmeDor.UICore;

[RegisterAllImplementations]
public interface IDataSourceTableDependenciesProvider
{
    IEnumerable<DataSourcePackageId> AppliesTo { get; }
    Task<IReadOnlyList<VirtualTableId>> Get(IConfiguredDataSource dataSource, VirtualTableId tableId, CancellationToken cancellationToken);
}
