// Written from its implementation (OptionalFieldsProvider) and caller (Sage300OptionalFieldsLookupPipelineUpdater).
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Source;
using Pelvazo.DataSource.Api.Common.Schema;

namespace ObmeDor.DataSource.Sage300.Smart.OptionalFields
{
    /// <summary>
    /// The optional fields the Sage 300 source reports for a table.
    /// </summary>
    public interface IOptionalFieldsProvider
    {
        Task<IEnumerable<string>> GetOptionalFields(IConfiguredDataSource dataSource, VirtualTableId tableId, CancellationToken cancellationToken);
    }
}
