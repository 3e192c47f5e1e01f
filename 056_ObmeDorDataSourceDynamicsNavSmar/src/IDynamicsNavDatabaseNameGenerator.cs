// Written from its implementation (DynamicsNavDatabaseNameGenerator) and caller (SharedNav6DimensionsColumnProvider): NAV's
// database names for a data source, with the characters that data source reports as invalid taken out (the API's
// generator of the same name takes the characters themselves).
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Source;
using Pelvazo.DataSource.DynamicsNav.Api;

namespace ObmeDor.DataSource.DynamicsNav.Smart
{
    public interface IDynamicsNavDatabaseNameGenerator
    {
        ValueTask<DatabaseTableName> ToDatabaseTableName(DomainTableName tableName, IConfiguredDataSource dataSource, CancellationToken cancellationToken);

        ValueTask<DatabaseFieldName> ToDatabaseFieldName(DomainFieldName fieldName, IConfiguredDataSource dataSource, CancellationToken cancellationToken);
    }
}
