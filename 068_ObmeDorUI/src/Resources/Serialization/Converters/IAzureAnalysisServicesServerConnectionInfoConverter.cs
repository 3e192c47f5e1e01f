/*
 * Converts Azure Analysis Services server connection info both ways between the UI domain type and
 * the SAzureAnalysisServicesConnectionInfo serialization model.
 */
using ObmeDor.SerializationModel;
using ObmeDor.UI.ModelServers;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    public interface IAzureAnalysisServicesServerConnectionInfoConverter
    {
        SAzureAnalysisServicesConnectionInfo ToSerializationModel(AzureAnalysisServicesServerConnectionInfo domainModelConnectionInfo);
        AzureAnalysisServicesServerConnectionInfo ToDomainModel(SAzureAnalysisServicesConnectionInfo serializationModel);
    }
}
