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
    /// Converts UI.ModelServers.AnalysisServicesProcessingOptions to and from its serialization model SerializationModel.SAnalysisServicesProcessingOptions; implemented by AnalysisServicesProcessingOptionsConverter.
    /// </summary>
    public interface IAnalysisServicesProcessingOptionsConverter : ISerializationConverter<UI.ModelServers.AnalysisServicesProcessingOptions, SerializationModel.SAnalysisServicesProcessingOptions>
    {
    }
}
