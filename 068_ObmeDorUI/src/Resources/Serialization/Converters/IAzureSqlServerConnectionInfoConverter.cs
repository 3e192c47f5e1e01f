using GarmeFen.Core.OAuthTokens;
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;
using ObmeDor.Warehouse.AzureSql;
using Autofac.AttributeExtensions;
using System;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    /// <summary>
    /// Converts AzureSqlServerConnectionInfo to and from its serialization model SAzureSqlConnectionInfo; implemented by AzureSqlServerConnectionInfoConverter.
    /// </summary>
    public interface IAzureSqlServerConnectionInfoConverter : ISerializationConverter<AzureSqlServerConnectionInfo, SAzureSqlConnectionInfo>
    {
    }
}
