using ObmeDor.Serialization.Converters;
using ObmeDor.Serialization.Converters.Core;
using ObmeDor.SerializationModel;
using ObmeDor.UI.ModelServers;
using Pelvazo.Security;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    /// <summary>
    /// Converts AnalysisServicesServerConnectionInfo to and from its serialization model SAnalysisServicesConnectionInfo; implemented by AnalysisServicesServerConnectionInfoConverter.
    /// </summary>
    public interface IAnalysisServicesServerConnectionInfoConverter : ISerializationConverter<AnalysisServicesServerConnectionInfo, SAnalysisServicesConnectionInfo>
    {
    }
}
