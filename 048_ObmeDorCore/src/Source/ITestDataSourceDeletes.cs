/*
 * Declares an asynchronous check that takes source tables, a configured data source and setting
 * overrides, and returns the tables reported as supported.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Schema;

namespace ObmeDor.Core.Source
{
    public interface ITestDataSourceDeletes
    {
        /// <summary>
        /// SupportsDataSourceDeletesJudge passes one table and treats any non-empty result as
        /// deletes being capturable.
        /// </summary>
        Task<IReadOnlyList<SourceTableId>> GetSupportedSourceTables(
            IEnumerable<SourceTableId> sourceTables,
            IConfiguredDataSource dataSource,
            IDataSourceSettingOverrides settingsOverrides,
            CancellationToken cancellationToken);
    }
}
