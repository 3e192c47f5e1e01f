/*
 * Declares the single asynchronous call that returns the source's invalid identifier characters as
 * one string. Each call carries the proxy connection, the data source settings as their serialized
 * collection, a proxy timeout and a cancellation token.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsNav.Smart.Metadata;
using Pelvazo.DataSource.DynamicsNav.Api.Dto;
using Pelvazo.DataSource.DynamicsNav.Api.Metadata;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;

namespace ObmeDor.DataSource.DynamicsNav.Smart
{
    /// <summary>
    /// Reads the source's invalid identifier characters through the data-source process.
    /// </summary>
    public interface IDynamicsNavInvalidIdentifierCharactersClient
    {
        Task<string> GetInvalidIdentifierCharacters(IDataSourceProxyConnectionInfo dataSource, DataSourceSettingCollection dataSourceSettingsDto, TimeSpan proxyTimeout, CancellationToken cancellationToken);
    }
}
