/*
 * Maps the Analysis Services login type to and from SConnectAsAccount with the ConvertByName
 * extension, with no mapping table of its own. Both Analysis Services connection converters use
 * it.
 */
using GarmeFen.Core;
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;
using Pelvazo.Text;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    public class ConnectAsAccountConverter : IConnectAsAccountConverter
    {
        public SConnectAsAccount ToSerializationModel(AnalysisServicesLoginType domainModel)
        {
            return domainModel.ConvertByName<SConnectAsAccount>();
        }

        public AnalysisServicesLoginType ToDomainModel(SConnectAsAccount serializationModel)
        {
            return serializationModel.ConvertByName<AnalysisServicesLoginType>();
        }
    }
}
