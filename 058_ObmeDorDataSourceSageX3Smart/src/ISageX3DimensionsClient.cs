// Written from SageX3DimensionsClient and its caller CachingSageX3Dimensions: the source's dimensions and their
// table links, as the Sage X3 data source process sends them.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Dto;
using ObmeDor.Core.Source;
using ApiDto = Pelvazo.DataSource.SageX3.Api.Dto;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;

namespace ObmeDor.DataSource.SageX3.Smart
{
    public interface ISageX3DimensionsClient
    {
        Task<IEnumerable<ApiDto.SageX3Dimension>> GetAvailableDimensions(IDataSourceProxyConnectionInfo dataSource,
            DataSourceSettingCollection dataSourceSettingsDto, TimeSpan proxyTimeout, CancellationToken cancellationToken);

        Task<IEnumerable<ApiDto.TableLink>> DimensionTableLinks(IDataSourceProxyConnectionInfo dataSource,
            DataSourceSettingCollection dataSourceSettingsDto, TimeSpan proxyTimeout, CancellationToken cancellationToken);
    }
}
