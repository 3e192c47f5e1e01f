using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.Source;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.IncrementalLoad.Auto;
using ObmeDor.Serialization.Converters;
using ObmeDor.Serialization.Converters.Core;
using ObmeDor.SerializationModel;
using Pelvazo.Text;
using ObmeDor.UI.DataSource;
using ObmeDor.DataSource;
using GarmeFen.Core;
using GarmeFen.Core.OAuthTokens;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Serialization.Converters.DataSources;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    /// <summary>
    /// Converts IDataSourceState to and from its serialization model SDataSource; implemented by DataSourceConverter.
    /// </summary>
    public interface IDataSourceConverter : ISerializationConverter<IDataSourceState, SDataSource>
    {
    }
}
