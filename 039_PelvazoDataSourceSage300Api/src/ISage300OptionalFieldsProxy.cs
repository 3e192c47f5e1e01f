using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSource.Api.CustomCapability;
using Pelvazo.DataSource.Sage300.Api.Dto;

namespace Pelvazo.DataSource.Sage300.Api
{
    /// <summary>
    /// Defines methods and properties for composing scripts for Sage 300 optional fields
    /// </summary>
    public interface ISage300OptionalFieldsProxy
    {
        /// <summary>
        /// Gets the optional fields present in Sage 300's database for a database table.
        /// </summary>
        /// <param name="tableId">The table id</param>
        /// <param name="settings">A collection of settings</param>
        /// <param name="cancellationToken">Observes if the running task should be cancelled. The default is <see cref="CancellationToken.None" />.</param>
        /// <returns>A task object which may or may not contain a list of the optional field names hosted in the source database.</returns>
        [CapabilityProcedure("ISage300OptionalFieldsProxyGetOptionalFields")]
        Task<IEnumerable<string>> GetOptionalFields(TableId tableId, DataSourceSettingCollection settings, CancellationToken cancellationToken);
    }
}
