/*
 * Converts the summary of connection settings recorded at an Analysis Services server's last test
 * connection. It implements the interface that the cube server converter depends on. The summary
 * holds five values: server, login type, run-as-current-user flag, user name and password. Only
 * the login type goes through a converter; the rest are copied unchanged.
 */
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;
using ObmeDor.UI.ModelServers;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    public class AnalysisServicesServerConnectionInfoSettingSummaryConverter : 
        ReferenceTypeConverter<AnalysisServicesServerConnectionInfoSettingSummary, SAnalysisServicesConnectionInfoSettingSummary>,
        IAnalysisServicesServerConnectionInfoSettingSummaryConverter
    {
        private IConnectAsAccountConverter connectAsAccountConverter;

        public AnalysisServicesServerConnectionInfoSettingSummaryConverter(IConnectAsAccountConverter connectAsAccountConverter)
        {
            this.connectAsAccountConverter = connectAsAccountConverter;
        }

        protected override SAnalysisServicesConnectionInfoSettingSummary ToSerializationModelWhenNotNull(AnalysisServicesServerConnectionInfoSettingSummary domainModel)
        {
            return new SAnalysisServicesConnectionInfoSettingSummary
            {
                ConnectAsAccount = connectAsAccountConverter.ToSerializationModel(domainModel.ConnectAsAccount),
                Password = domainModel.Password,
                Server = domainModel.Server,
                UserName = domainModel.UserName,
                RunQueryAsCurrentUser = domainModel.RunQueryAsCurrentUser
            };
        }

        protected override AnalysisServicesServerConnectionInfoSettingSummary ToDomainModelWhenNotNull(SAnalysisServicesConnectionInfoSettingSummary serializationModel)
        {
            // The constructor order is server, login type, run-as-current-user, user name,
            // password, which differs from the initializer order above. The user name stays a
            // single string here, whereas the full connection info converter splits it into user
            // and domain.
            return new AnalysisServicesServerConnectionInfoSettingSummary(serializationModel.Server,
                connectAsAccountConverter.ToDomainModel(serializationModel.ConnectAsAccount),
                serializationModel.RunQueryAsCurrentUser,
                serializationModel.UserName,
                serializationModel.Password);
        }
    }
}
