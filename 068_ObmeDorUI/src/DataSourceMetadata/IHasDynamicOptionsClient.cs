/*
 * Declares an asynchronous, cancellable query for the labeled options of one setting key. It takes
 * the configured data source, a settings collection and a proxy timeout.
 */
using System.Collections.Generic;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;
using System.Threading.Tasks;
using Pelvazo.DataSourceProcess.Api.Dto;
using Pelvazo.DataSource.Api.Common.Dto;
using ObmeDor.Core.Source;
using System;
using System.Threading;

namespace ObmeDor.UI.DataSourceMetadata;

public interface IHasDynamicOptionsClient {
    /// <summary>
    /// The alias fixes DataSourceSettingCollection to the common Dto type for this parameter.
    /// </summary>
    Task<IReadOnlyList<LabeledOption>> GetDynamicOptions(IConfiguredDataSource dataSource, string settingsKey, DataSourceSettingCollection settingsDto, TimeSpan proxyTimeout, CancellationToken cancellationToken);
}
