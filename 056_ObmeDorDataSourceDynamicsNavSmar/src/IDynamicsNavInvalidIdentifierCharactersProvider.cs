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
    /// The characters NAV replaces in SQL identifiers on this source (read once per data source and cached).
    /// </summary>
    public interface IDynamicsNavInvalidIdentifierCharactersProvider
    {
        Task<DynamicsNavInvalidIdentifierCharacters> GetInvalidIdentifierCharacters(IConfiguredDataSource dataSource, CancellationToken cancellationToken);
    }
}
