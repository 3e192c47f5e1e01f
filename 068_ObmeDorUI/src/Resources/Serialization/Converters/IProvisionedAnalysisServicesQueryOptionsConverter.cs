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
    /// Converts UI.ModelServers.ProvisionedAnalysisServicesQueryOptions to and from its serialization model SerializationModel.SProvisionedAnalysisServicesQueryOptions; implemented by ProvisionedAnalysisServicesQueryOptionsConverter.
    /// </summary>
    public interface IProvisionedAnalysisServicesQueryOptionsConverter : ISerializationConverter<UI.ModelServers.ProvisionedAnalysisServicesQueryOptions, SerializationModel.SProvisionedAnalysisServicesQueryOptions>
    {
    }
}
