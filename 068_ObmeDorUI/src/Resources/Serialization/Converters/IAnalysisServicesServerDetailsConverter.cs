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
    /// Converts UI.ModelServers.AnalysisServicesServerDetails to and from its serialization model SerializationModel.SAnalysisServicesServerDetails; implemented by AnalysisServicesServerDetailsConverter.
    /// </summary>
    public interface IAnalysisServicesServerDetailsConverter : ISerializationConverter<UI.ModelServers.AnalysisServicesServerDetails, SerializationModel.SAnalysisServicesServerDetails>
    {
    }
}
