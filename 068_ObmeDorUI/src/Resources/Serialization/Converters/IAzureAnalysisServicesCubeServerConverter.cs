using System;
using System.Linq;
using GarmeFen.Core.Resources.DataSources;
using ObmeDor.Core.DomainModel.CommonDataModel;
using ObmeDor.Serialization.Converters;
using ObmeDor.Serialization.Converters.Core;
using ObmeDor.SerializationModel;
using Pelvazo.Security;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    /// <summary>
    /// Converts UI.ModelServers.IAzureAnalysisServicesCubeServerState to and from its serialization model SerializationModel.SAzureAnalysisServicesState; implemented by AzureAnalysisServicesCubeServerConverter.
    /// </summary>
    public interface IAzureAnalysisServicesCubeServerConverter : ISerializationConverter<UI.ModelServers.IAzureAnalysisServicesCubeServerState, SerializationModel.SAzureAnalysisServicesState>
    {
    }
}
