using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;
using ObmeDor.UI.ModelServers;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    /// <summary>
    /// Converts AnalysisServicesServerConnectionInfoSettingSummary to and from its serialization model SAnalysisServicesConnectionInfoSettingSummary; implemented by AnalysisServicesServerConnectionInfoSettingSummaryConverter.
    /// </summary>
    public interface IAnalysisServicesServerConnectionInfoSettingSummaryConverter : ISerializationConverter<AnalysisServicesServerConnectionInfoSettingSummary, SAnalysisServicesConnectionInfoSettingSummary>
    {
    }
}
