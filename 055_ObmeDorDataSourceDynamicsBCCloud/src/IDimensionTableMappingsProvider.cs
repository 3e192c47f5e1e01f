// Written from its callers (the add-financial-dimensions job factory and the load-metadata job), like the NAV
// connector's provider of the same name.
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Source;
using Pelvazo.DataSource.DynamicsBCCloud.Api.Dto;

namespace ObmeDor.DataSource.DynamicsBcCloud.Smart
{
    /// <summary>
    /// Which Business Central tables are linked to the dimensions.
    /// </summary>
    public interface IDimensionTableMappingsProvider
    {
        Task<IReadOnlyList<DynamicsBcCloudTableMapping>> GetAllMappings(IConfiguredDataSource dataSource, CancellationToken cancellationToken);
    }
}
