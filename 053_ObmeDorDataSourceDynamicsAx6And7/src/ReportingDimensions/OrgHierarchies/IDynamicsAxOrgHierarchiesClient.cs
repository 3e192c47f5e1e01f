/*
 * Declares the call that fetches org hierarchies for a data source over its proxy connection,
 * given a settings collection, a proxy timeout and a cancellation token. It returns API
 * serialization models, the same type that IDynamicsAxOrgHierarchyConverter accepts.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSource.DynamicsAx.Api.Dto;
using ObmeDor.Core.Source;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.OrgHierarchies
{
    public interface IDynamicsAxOrgHierarchiesClient
    {
        Task<IEnumerable<Pelvazo.DataSource.DynamicsAx.Api.Dto.DynamicsAxOrgHierarchy>> GetOrgHierarchies(IDataSourceProxyConnectionInfo dataSource, DataSourceSettingCollection dataSourceSettingsDto, TimeSpan proxyTimeout,
            CancellationToken cancellationToken);
    }
}
