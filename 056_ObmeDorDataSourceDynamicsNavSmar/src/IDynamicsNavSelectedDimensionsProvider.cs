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
    /// The financial dimensions the user selected.
    /// </summary>
    public interface IDynamicsNavSelectedDimensionsProvider : IDynamicsNavAppliedDimensionsProvider
    {
    }
}
