/*
 * Fetches the virtual-company lookups for one source table and returns them as domain SourceLookup
 * objects. The data source settings and the virtual table id are converted to their serialization
 * forms and sent through the lookups client. Each returned DTO is then mapped back by the lookup
 * converter.
 */
using Autofac.AttributeExtensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.Schema;
using ObmeDor.DataSource.DynamicsAx.Smart.Dto;
using ObmeDor.ModelUpdating;

namespace ObmeDor.DataSource.DynamicsAx.Smart.VirtualCompanies.SourceLookups
{
    /// <summary>
    /// One instance per lifetime scope, exposed only through its interface.
    /// </summary>
    [InstancePerLifetimeScope(As = new[] { typeof(IDynamicsAxVirtualCompanyLookups) })]
    public class DynamicsAxVirtualCompanyLookups : IDynamicsAxVirtualCompanyLookups
    {
        private readonly IDynamicsAxVirtualCompanyLookupsClient client;
        private readonly IDataSourceSettingsCollectionConverter dataSourceSettingsCollectionConverter;
        private readonly ISmartVirtualTableIdConverter smartVirtualTableIdConverter;
        private readonly IFromDtoSourceLookupConverter fromDtoSourceLookupConverter;

        public DynamicsAxVirtualCompanyLookups(
            IDynamicsAxVirtualCompanyLookupsClient client,
            IDataSourceSettingsCollectionConverter dataSourceSettingsCollectionConverter,
            ISmartVirtualTableIdConverter smartVirtualTableIdConverter,
            IFromDtoSourceLookupConverter fromDtoSourceLookupConverter)
        {
            this.client = client;
            this.dataSourceSettingsCollectionConverter = dataSourceSettingsCollectionConverter;
            this.smartVirtualTableIdConverter = smartVirtualTableIdConverter;
            this.fromDtoSourceLookupConverter = fromDtoSourceLookupConverter;
        }

        public async Task<IEnumerable<SourceLookup>> GetVirtualCompanyLookups(
            IConfiguredDataSource dataSource,
            VirtualTableId sourceTable,
            CancellationToken cancellationToken)
        {
            // dataSource is used twice: its Settings become the settings DTO, and the object
            // itself is passed to the client as the connection info.
            var dataSourceSettings = dataSourceSettingsCollectionConverter.ToSerializationModel(dataSource.Settings);
            var dynamicsAxTableId = smartVirtualTableIdConverter.ToSerializationModel(sourceTable);
            // The proxy call is given a 60-minute timeout and the caller's token. ToList converts
            // every DTO before returning, so a conversion error surfaces here, and the result can
            // be enumerated again without converting again.
            return (await this.client.GetVirtualCompanyLookups(dataSource, dynamicsAxTableId, dataSourceSettings, TimeSpan.FromMinutes(60), cancellationToken).ConfigureAwait(false)).Select(fromDtoSourceLookupConverter.FromSerializationModel).ToList();
        }
    }
}
