/*
 * Declares the proxy call that reads the AX 6 version of a data source, given its settings DTO and
 * a timeout.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Pelvazo.DataSource.DynamicsAx.Api.Capabilities;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;


namespace ObmeDor.DataSource.DynamicsAx6.Smart.SourceVersion
{
    /// <summary>
    /// What DynamicsAx6VersionClient offers its callers (written from it).
    /// </summary>
    public interface IDynamicsAx6VersionClient
    {
        /// <summary>
        /// The types are fully qualified here, so no alias is needed for the API's settings
        /// collection.
        /// </summary>
        Task<Pelvazo.DataSource.DynamicsAx.Api.Dto.DynamicsAx6Version> GetVersion(IDataSourceProxyConnectionInfo dataSource, Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection dataSourceSettingsDto, TimeSpan proxyTimeout, CancellationToken cancellationToken);
    }
}
