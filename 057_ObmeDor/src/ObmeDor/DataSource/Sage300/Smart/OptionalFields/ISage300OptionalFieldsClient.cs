/*
 * Declares the call that lists the optional fields of one Sage 300 table as plain strings. The
 * caller supplies the proxy connection, the table's id, the serialized data source settings, a
 * proxy timeout and a cancellation token.
 */
using Autofac.AttributeExtensions;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSource.Sage300.Api;
using Pelvazo.DataSource.Sage300.Api.Dto;
using ObmeDor.ModelUpdating;


namespace ObmeDor.DataSource.Sage300.Smart.OptionalFields
{
    /// <summary>
    /// What Sage300OptionalFieldsClient offers its callers (written from it).
    /// </summary>
    public interface ISage300OptionalFieldsClient
    {
        Task<IEnumerable<string>> GetOptionalFields(ObmeDor.Core.Source.IDataSourceProxyConnectionInfo dataSource, TableId tableId, DataSourceSettingCollection dataSourceSettingsDto, TimeSpan proxyTimeout, CancellationToken cancellationToken);
    }
}
