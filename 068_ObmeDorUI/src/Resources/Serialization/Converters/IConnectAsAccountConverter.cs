using GarmeFen.Core;
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;
using Pelvazo.Text;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    /// <summary>
    /// Converts AnalysisServicesLoginType to and from its serialization model SConnectAsAccount; implemented by ConnectAsAccountConverter.
    /// </summary>
    public interface IConnectAsAccountConverter : ISerializationConverter<AnalysisServicesLoginType, SConnectAsAccount>
    {
    }
}
