/*
 * Declares an asynchronous yes-or-no query sent to a Sage X3 data source through its proxy
 * connection info, with the source's settings passed in their serialization model.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSource.SageX3.Api.Capabilities;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;


namespace ObmeDor.DataSource.SageX3.Smart
{
    /// <summary>
    /// What SageX3SecurityClient offers its callers (written from it).
    /// </summary>
    public interface ISageX3SecurityClient
    {
        /// <summary>
        /// The caller must pass proxyTimeout on every call because no default is declared, unlike
        /// dimensionNumber on the column name generator.
        /// </summary>
        Task<bool> IsEnabled(IDataSourceProxyConnectionInfo dataSource, DataSourceSettingCollection dataSourceSettingsDto, TimeSpan proxyTimeout, CancellationToken cancellationToken);
    }
}
