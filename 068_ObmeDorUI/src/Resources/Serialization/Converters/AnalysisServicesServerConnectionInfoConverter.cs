/*
 * Maps Analysis Services connection settings between a flat serialization record and a domain
 * object built from four groups. Writing copies each scalar property across and sends the login
 * type, storage engine and server edition through injected converters. Reading rebuilds the groups
 * and passes them to the AnalysisServicesServerConnectionInfo constructor. The groups are
 * connection and impersonation credentials, query options, server details and processing options.
 * The serialized form keeps the user name as one string, which is split into user and domain only
 * when reading.
 */
using ObmeDor.Serialization.Converters;
using ObmeDor.Serialization.Converters.Core;
using ObmeDor.SerializationModel;
using ObmeDor.UI.ModelServers;
using Pelvazo.Security;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    public class AnalysisServicesServerConnectionInfoConverter : ReferenceTypeConverter<AnalysisServicesServerConnectionInfo, SAnalysisServicesConnectionInfo>,
        IAnalysisServicesServerConnectionInfoConverter
    {
        private IStorageEngineConverter storageEngineConverter;
        private IConnectAsAccountConverter connectAsAccountConverter;
        private IServerEditionConverter serverEditionConverter;

        public AnalysisServicesServerConnectionInfoConverter(IStorageEngineConverter storageEngineConverter,
            IConnectAsAccountConverter connectAsAccountConverter,
            IServerEditionConverter serverEditionConverter)
        {
            this.storageEngineConverter = storageEngineConverter;
            this.connectAsAccountConverter = connectAsAccountConverter;
            this.serverEditionConverter = serverEditionConverter;
        }

        protected override SAnalysisServicesConnectionInfo ToSerializationModelWhenNotNull(AnalysisServicesServerConnectionInfo domainModel)
        {
            // Password and UserName are copied exactly as the domain model holds them. The reading
            // side splits UserName with GetUserName and GetDomain, so the value written here must
            // be in whatever form those two helpers read.
            return new SAnalysisServicesConnectionInfo
            {
                ConnectAsAccount = connectAsAccountConverter.ToSerializationModel(domainModel.ConnectAsAccount),
                Password = domainModel.Password,
                Server = domainModel.Server,
                Timeout = domainModel.Timeout,
                UserName = domainModel.UserName,
                RunQueryAsCurrentUser = domainModel.RunQueryAsCurrentUser,
                CacheQueryResults = domainModel.CacheQueryResults,
                DefaultCatalog = domainModel.DefaultCatalog,
                StorageEngine = storageEngineConverter.ToSerializationModel(domainModel.StorageEngine),
                ServerEdition = serverEditionConverter.ToSerializationModel(domainModel.ServerEdition),
                ShowHiddenObjects = domainModel.ShowHiddenObjects,
                MaxParallel = domainModel.MaxParallel
            };
        }

        protected override AnalysisServicesServerConnectionInfo ToDomainModelWhenNotNull(SAnalysisServicesConnectionInfo serializationModel)
        {
            // ImpersonationCredentials = { ... } is a nested object initializer. It sets
            // properties on the object the state already exposes rather than assigning a new one.
            // AnalysisServicesServerConnectionInfoState must therefore create that object itself,
            // or this line throws NullReferenceException.
            var connectionSettingParameter = new AnalysisServicesServerConnectionInfoState
            {
                Server = serializationModel.Server,
                ConnectAsAccount = connectAsAccountConverter.ToDomainModel(serializationModel.ConnectAsAccount),
                ImpersonationCredentials =
                {
                    UserName = serializationModel.UserName.GetUserName(),
                    Domain = serializationModel.UserName.GetDomain(),
                    Password = serializationModel.Password
                }
            };

            // The arguments are positional and must match the AnalysisServicesQueryOptions
            // constructor: run-as-current-user, timeout, cache results, default catalog, show
            // hidden objects. Swapping two arguments of the same type would compile without any
            // error.
            var queryOptionsSettingParameter = new AnalysisServicesQueryOptions(serializationModel.RunQueryAsCurrentUser, serializationModel.Timeout,
                serializationModel.CacheQueryResults, serializationModel.DefaultCatalog, serializationModel.ShowHiddenObjects);

            var serverDetailSettingParameter = new AnalysisServicesServerDetails
            {
                StorageEngine = storageEngineConverter.ToDomainModel(serializationModel.StorageEngine),
                ServerEdition =  serverEditionConverter.ToDomainModel(serializationModel.ServerEdition)
            };

            // Only MaxParallel is carried for processing options; any other member of
            // AnalysisServicesProcessingOptions keeps its default value.
            var processingOptions = new AnalysisServicesProcessingOptions
            {
                MaxParallel = serializationModel.MaxParallel
            };

            return new AnalysisServicesServerConnectionInfo(connectionSettingParameter, queryOptionsSettingParameter, serverDetailSettingParameter, processingOptions);
        }
    }
}
