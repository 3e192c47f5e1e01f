/*
 * Turns domain-model state objects into base64 text of compressed JSON and back. It does this by
 * first mapping them onto plain serialization-model classes. The abstract base class fixes the
 * order of steps for Serialize, Deserialize and Clone, and leaves the two model-to-model mappings
 * abstract. The three concrete serializers each expose a static Instance and get their converters
 * from SerializationContainer when that instance is built. The second namespace holds converters
 * that map one domain type field by field. They hand nested parts to other converters passed into
 * their constructors, so a whole model converts as a tree of converter calls.
 */
namespace ObmeDor.UI.Resources.Serialization
{
    using System;
    using System.IO.Compression;
    using GarmeFen.Core.Resources;
    using Pelvazo.JsonSerialization;
    using ObmeDor.Core.DomainModel;
    using ObmeDor.Core.DomainModel.Pipelines;
    using ObmeDor.Core.Source;
    using ObmeDor.Serialization.Converters;
    using ObmeDor.Serialization.Converters.Core;
    using ObmeDor.UI.Resources.Serialization.Converters;
    using SerializationModel;
    using SModel = ObmeDor.SerializationModel.SModel;

    /// <summary>
    /// Template for serializers whose stored form is a serialization model. Subclasses supply only
    /// the two conversions; encoding, compression and base64 happen here the same way for every
    /// model type.
    /// </summary>
    public abstract class SerializationModelJsonDataSerializer<TDomainModel, TSerializationModel> :
        IJsonDataSerializer<TDomainModel>
    {
        /// <summary>
        /// Maps the live domain object onto its serialization model; Serialize and Clone both call
        /// it first.
        /// </summary>
        protected abstract TSerializationModel ConvertToSerializationModel(TDomainModel data);

        /// <summary>
        /// Rebuilds a domain object from a serialization model; it is the last step of Deserialize
        /// and Clone.
        /// </summary>
        protected abstract TDomainModel ConvertToDomainModel(TSerializationModel settings);

        /// <summary>
        /// Order is domain object, then serialization model, then compressed JSON bytes, then a
        /// base64 string that can be stored or passed around as text.
        /// </summary>
        public string Serialize(TDomainModel data)
        {
            var convertToSerializationModel = ConvertToSerializationModel(data);

            // Fastest compression favours speed over output size; Deserialize reads this through
            // the matching PelvazoFromPersistedCompressedJson call, so the two extension methods
            // must stay paired.
            var pipeline = convertToSerializationModel
                .PelvazoToPersistedCompressedJson(CompressionLevel.Fastest);

            // Base64 wraps the binary compressed payload so the result is a plain string.
            return Convert.ToBase64String(pipeline);
        }

        /// <summary>
        /// Runs Serialize's steps in reverse; a string that is not valid base64 makes
        /// Convert.FromBase64String throw FormatException before any JSON is read.
        /// </summary>
        public TDomainModel Deserialize(string serializedValue)
        {
            var datasource = Convert
                .FromBase64String(serializedValue)
                .PelvazoFromPersistedCompressedJson<TSerializationModel>();

            return ConvertToDomainModel(datasource);
        }

        /// <summary>
        /// Makes a copy by converting to the serialization model and straight back, with no JSON,
        /// compression or base64. What the copy holds therefore depends only on the two conversion
        /// methods.
        /// </summary>
        public TDomainModel Clone(TDomainModel data)
        {
            var serialised = ConvertToSerializationModel(data);
            return ConvertToDomainModel(serialised);            
        }
    }

    /// <summary>
    /// Serializes pipeline state through the IPipelineConverter taken from SerializationContainer.
    /// </summary>
    public class PipelineJsonDataSerializer : SerializationModelJsonDataSerializer<IPipelineState, SPipeline>
    {
        private readonly IPipelineConverter _converter;

        /// <summary>
        /// Private, so Instance is the only object of this type; the converter is resolved once
        /// here, so the container must already be able to supply IPipelineConverter when Instance
        /// is initialized.
        /// </summary>
        private PipelineJsonDataSerializer()
        {
            _converter = SerializationContainer
                .Container
                .Resolve<IPipelineConverter>();
        }


        /// <summary>
        /// Hands the whole pipeline mapping to the resolved converter; nothing is added or adjusted
        /// here.
        /// </summary>
        protected override SPipeline ConvertToSerializationModel(IPipelineState data)
        {
            return _converter.ToSerializationModel(data);
        }

        protected override IPipelineState ConvertToDomainModel(SPipeline settings)
        {
            return _converter.ToDomainModel(settings);
        }

        /// <summary>
        /// Created by the static field initializer, which is what triggers the container lookup in
        /// the constructor.
        /// </summary>
        public static readonly PipelineJsonDataSerializer Instance = new PipelineJsonDataSerializer();
    }

    /// <summary>
    /// Data-source counterpart of the pipeline serializer. Its converter is set by a field
    /// initializer rather than a constructor, and with no constructor declared, other instances
    /// besides Instance can be created.
    /// </summary>
    public class DataSourceJsonDataSerializer : SerializationModelJsonDataSerializer<IDataSourceState, SDataSource>
    {
        protected override SDataSource ConvertToSerializationModel(IDataSourceState data)
        {
            return _converter.ToSerializationModel(data);
        }

        protected override IDataSourceState ConvertToDomainModel(SDataSource settings)
        {
            return _converter.ToDomainModel(settings);
        }

        /// <summary>
        /// Instance field initializers run before any constructor body, so the converter is in
        /// place before either override can be called, even though it is declared after them.
        /// </summary>
        private readonly IDataSourceConverter _converter = SerializationContainer.Container.Resolve<IDataSourceConverter>(); 

        /// <summary>
        /// Building this static instance runs the field initializer above, so IDataSourceConverter
        /// must be resolvable from the container at that point.
        /// </summary>
        public static readonly DataSourceJsonDataSerializer Instance = new DataSourceJsonDataSerializer();
    }


    /// <summary>
    /// Model serializer. Tableau options and reader credentials are converted by their own
    /// converters, on top of the general model converter.
    /// </summary>
    public class ModelJsonDataSerializer : SerializationModelJsonDataSerializer<IModelState, SModel>
    {
        private readonly IModelConverter _converter;
        private readonly UI.Serialization.ITableauOptionsConverter _tableauOptionsConverter;
        private readonly ITableauReaderCredentialsConverter _tableauReaderCredentialsConverter;

        /// <summary>
        /// Resolves all three converters once; with the constructor private, Instance is the only
        /// object holding them.
        /// </summary>
        private ModelJsonDataSerializer()
        {
            _converter = SerializationContainer
                .Container
                .Resolve<IModelConverter>();
            _tableauOptionsConverter = SerializationContainer.Container.Resolve<UI.Serialization.ITableauOptionsConverter>();
            _tableauReaderCredentialsConverter = SerializationContainer.Container.Resolve<ITableauReaderCredentialsConverter>();
        }


        /// <summary>
        /// The base model is converted first. The two Tableau properties are then assigned from
        /// their own converters, replacing whatever the model converter put in those properties.
        /// </summary>
        protected override SModel ConvertToSerializationModel(IModelState data)
        {
            var model = _converter.ToSerializationModel(data);
            model.TableauOptions = _tableauOptionsConverter.ToSerializationModel(data.TableauOptions);
            model.TableauReaderCredentials = _tableauReaderCredentialsConverter.ToSerializationModel(data.TableauReaderCredentials);
            return model;
        }

        /// <summary>
        /// A model saved without Tableau settings keeps the defaults: the "Default" project and
        /// newly generated reader credentials, as the V2019P2 upgrader gives older models.
        /// </summary>
        protected override IModelState ConvertToDomainModel(SModel settings)
        {
            var model = _converter.ToDomainModel(settings);
            // If the options converter returns null, the value already produced by the model
            // converter is kept instead of being cleared.
            model.TableauOptions = _tableauOptionsConverter.ToDomainModel(settings.TableauOptions) ?? model.TableauOptions;
            // Unlike the options, missing credentials fall back to a new object from
            // TableauReaderCredentials.Create with a new PasswordGenerator. Each load or clone
            // that reaches this fallback gets freshly generated credentials, not the same ones
            // each time.
            model.TableauReaderCredentials = _tableauReaderCredentialsConverter.ToDomainModel(settings.TableauReaderCredentials)
                                             ?? Core.Tableau.TableauReaderCredentials.Create(new Pelvazo.Cryptography.Bouncy.PasswordGenerator());
            return model;
        }

        /// <summary>
        /// The single shared instance; the three container lookups run when it is created.
        /// </summary>
        public static readonly ModelJsonDataSerializer Instance = new ModelJsonDataSerializer();
    }
}

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    using System;
    using System.Linq;
    using GarmeFen.Core.Resources.DataSources;
    using ObmeDor.Core.DomainModel.CommonDataModel;
    using ObmeDor.Serialization.Converters;
    using ObmeDor.Serialization.Converters.Core;
    using ObmeDor.SerializationModel;
    using Pelvazo.Security;

    /// <summary>
    /// Converts Azure Analysis Services cube server state. It delegates connection info, last
    /// test-connection summary and last connection status to the three injected converters.
    /// </summary>
    public class AzureAnalysisServicesCubeServerConverter :
        ReferenceTypeConverter<UI.ModelServers.IAzureAnalysisServicesCubeServerState,
            SerializationModel.SAzureAnalysisServicesState>, IAzureAnalysisServicesCubeServerConverter
    {
        public AzureAnalysisServicesCubeServerConverter(
            IAzureAnalysisServicesServerConnectionInfoConverter connectionInfoConverter,
            IAnalysisServicesServerConnectionInfoSettingSummaryConverter connectionSummaryConverter,
            IActionResultConverter actionResultConverter)
        {
            _connectionInfoConverter = connectionInfoConverter;
            _connectionSummaryConverter = connectionSummaryConverter;
            _actionResultConverter = actionResultConverter;
        }

        /// <summary>
        /// Builds the stored form from the three nested conversions. The domain property
        /// LastCubeTestConnectionSettingSummary goes into the differently named
        /// LastTestConnectionSettingsSummary.
        /// </summary>
        protected override SerializationModel.SAzureAnalysisServicesState ToSerializationModelWhenNotNull(
            UI.ModelServers.IAzureAnalysisServicesCubeServerState domainModel)
        {
            return new SerializationModel.SAzureAnalysisServicesState
            {
                ConnectionInfo = _connectionInfoConverter.ToSerializationModel(domainModel.ConnectionInfo),
                LastTestConnectionSettingsSummary = _connectionSummaryConverter.ToSerializationModel(domainModel.LastCubeTestConnectionSettingSummary),
                LastKnownConnectionStatus = _actionResultConverter.ToSerializationModel(domainModel.LastKnownConnectionStatus)
            };
        }

        /// <summary>
        /// Mirror of the method above. The three converted parts go to the
        /// AzureAnalysisServicesCubeServerState constructor in the order connection info, settings
        /// summary, connection status.
        /// </summary>
        protected override UI.ModelServers.IAzureAnalysisServicesCubeServerState ToDomainModelWhenNotNull(
            SerializationModel.SAzureAnalysisServicesState serializationModel)
        {
            return new UI.ModelServers.AzureAnalysisServicesCubeServerState(
                _connectionInfoConverter.ToDomainModel(serializationModel.ConnectionInfo),
                _connectionSummaryConverter.ToDomainModel(serializationModel.LastTestConnectionSettingsSummary),
                _actionResultConverter.ToDomainModel(serializationModel.LastKnownConnectionStatus));
        }

        private IAzureAnalysisServicesServerConnectionInfoConverter _connectionInfoConverter;

        private IAnalysisServicesServerConnectionInfoSettingSummaryConverter _connectionSummaryConverter;

        private IActionResultConverter _actionResultConverter;
    }

    /// <summary>
    /// MaxParallel is the only value carried across in either direction for processing options.
    /// </summary>
    public class AnalysisServicesProcessingOptionsConverter : ReferenceTypeConverter<UI.ModelServers.AnalysisServicesProcessingOptions, SerializationModel.SAnalysisServicesProcessingOptions>, IAnalysisServicesProcessingOptionsConverter
    {
        protected override SerializationModel.SAnalysisServicesProcessingOptions ToSerializationModelWhenNotNull(UI.ModelServers.AnalysisServicesProcessingOptions domainModel)
        {
            return new SerializationModel.SAnalysisServicesProcessingOptions()
            {
                MaxParallel = domainModel.MaxParallel
            };
        }

        protected override UI.ModelServers.AnalysisServicesProcessingOptions ToDomainModelWhenNotNull(SerializationModel.SAnalysisServicesProcessingOptions serializationModel)
        {
            return new UI.ModelServers.AnalysisServicesProcessingOptions()
            {
                MaxParallel = serializationModel.MaxParallel
            };
        }
    }

    /// <summary>
    /// Implements the interface directly rather than deriving from ReferenceTypeConverter, so
    /// neither method has a null guard. A null argument throws at its first member access.
    /// </summary>
    public class AzureAnalysisServicesServerConnectionInfoConverter :
        IAzureAnalysisServicesServerConnectionInfoConverter
    {
        /// <summary>
        /// The server edition converter is the only collaborator; it is used in both directions for
        /// the ServerEdition value.
        /// </summary>
        public AzureAnalysisServicesServerConnectionInfoConverter(IServerEditionConverter serverEditionConverter)
        {
            _serverEditionConverter = serverEditionConverter;
        }


        /// <summary>
        /// Copies connection fields one to one. The domain EntraId names go into the AzureAd-named
        /// stored fields, then the login type and token reference are set below.
        /// </summary>
        public SerializationModel.SAzureAnalysisServicesConnectionInfo ToSerializationModel(UI.ModelServers.AzureAnalysisServicesServerConnectionInfo domainModelConnectionInfo)
        {
            var sdata = new SerializationModel.SAzureAnalysisServicesConnectionInfo
            {
                Server = domainModelConnectionInfo.Server,
                UserName = domainModelConnectionInfo.UserName,                
                Password = domainModelConnectionInfo.Password,
                ServerEdition = _serverEditionConverter.ToSerializationModel(domainModelConnectionInfo.ServerEdition),
                RunQueryAsCurrentUser = domainModelConnectionInfo.RunQueryAsCurrentUser,
                Timeout = domainModelConnectionInfo.Timeout,
                CacheQueryResults = domainModelConnectionInfo.CacheQueryResults,
                DefaultCatalog = domainModelConnectionInfo.DefaultCatalog,
                ShowHiddenObjects = domainModelConnectionInfo.ShowHiddenObjects,
                OverrideAppAuthentication = domainModelConnectionInfo.OverrideAppAuthentication,
                EnableEntraIdDirectoryAccess = domainModelConnectionInfo.EnableEntraIdDirectoryAccess,
                AzureAdTenant = domainModelConnectionInfo.EntraIdTenantId,
                AzureAdClientId = domainModelConnectionInfo.EntraIdClientId,
                AzureAdClientSecret = domainModelConnectionInfo.EntraIdClientSecret
            };

            // Only the AzureAD and ServicePrincipal login types have a stored form; any other
            // ConnectAsAccount value throws ArgumentOutOfRangeException, so such a connection
            // cannot be serialized.
            sdata.LoginType = domainModelConnectionInfo.ConnectAsAccount switch
            {
                GarmeFen.Core.AnalysisServicesLoginType.AzureAD => SAzureLoginType.AzureAdImpersonation,
                GarmeFen.Core.AnalysisServicesLoginType.ServicePrincipal => SAzureLoginType.EntraIdServicePrincipal,
                _ => throw new ArgumentOutOfRangeException()
            };

            // The token reference is stored as a nullable Guid taken from its Value; a null
            // reference stays null, so no token id is written.
            sdata.OAuthToken = domainModelConnectionInfo.AccessTokenReference == null
                ? null
                : new Guid?(domainModelConnectionInfo.AccessTokenReference.Value);

            return sdata;
        }

        public UI.ModelServers.AzureAnalysisServicesServerConnectionInfo ToDomainModel(
            SerializationModel.SAzureAnalysisServicesConnectionInfo serializationModel)
        {
            // The nested initializer sets members on the existing ImpersonationCredentials object
            // rather than creating one. The stored UserName is split into user name and domain by
            // the GetUserName and GetDomain extensions.
            var modelServerState = new UI.ModelServers.AzureAnalysisServicesServerConnectionInfoState()
            {
                Server = serializationModel.Server,

                ImpersonationCredentials =
                {
                    UserName = serializationModel.UserName.GetUserName(),
                    Domain = serializationModel.UserName.GetDomain(),
                    Password = serializationModel.Password,
                }
            };

            // Arguments are positional and must follow the AnalysisServicesQueryOptions
            // constructor order: run as current user, timeout, cache results, default catalog,
            // show hidden objects.
            var queryOptions = new UI.ModelServers.AnalysisServicesQueryOptions(
                serializationModel.RunQueryAsCurrentUser,
                serializationModel.Timeout,
                serializationModel.CacheQueryResults,
                serializationModel.DefaultCatalog, 
                serializationModel.ShowHiddenObjects);

            // StorageEngine is always set to Ssas here, because ToSerializationModel writes no
            // storage engine for this connection type.
            var serverDetails = new  UI.ModelServers.AnalysisServicesServerDetails()
            {
                StorageEngine = StorageEngine.Ssas,
                ServerEdition = _serverEditionConverter.ToDomainModel(serializationModel.ServerEdition)
            };

            // Server, UserName and Password are set again on the returned object as well as inside
            // the state object. A null stored tenant or client id becomes an empty string, but a
            // null client secret stays null. The login type switch throws
            // ArgumentOutOfRangeException for values outside the two known ones. A stored
            // OAuthToken Guid is wrapped in an OAuthTokenId, and no value gives a null
            // AccessTokenReference.
            return new UI.ModelServers.AzureAnalysisServicesServerConnectionInfo(queryOptions, serverDetails,
                modelServerState) {
                    Server = serializationModel.Server,
                    UserName = serializationModel.UserName,
                    Password = serializationModel.Password,
                    OverrideAppAuthentication = serializationModel.OverrideAppAuthentication,
                    EnableEntraIdDirectoryAccess = serializationModel.EnableEntraIdDirectoryAccess,
                    EntraIdTenantId = serializationModel.AzureAdTenant ?? "",
                    EntraIdClientId = serializationModel.AzureAdClientId ?? "",
                    EntraIdClientSecret = serializationModel.AzureAdClientSecret,
                    ConnectAsAccount = serializationModel.LoginType switch
                    {
                        SAzureLoginType.AzureAdImpersonation => GarmeFen.Core.AnalysisServicesLoginType.AzureAD,
                        SAzureLoginType.EntraIdServicePrincipal => GarmeFen.Core.AnalysisServicesLoginType.ServicePrincipal,
                        _ => throw new ArgumentOutOfRangeException()
                    },
                    AccessTokenReference = serializationModel.OAuthToken.HasValue ? new GarmeFen.Core.OAuthTokens.OAuthTokenId(serializationModel.OAuthToken.Value) : null
                };
        }

        /// <summary>
        /// Shared by both directions for the server edition value.
        /// </summary>
        private IServerEditionConverter _serverEditionConverter;
    }

    /// <summary>
    /// Converts a common pipeline definition by mapping its Columns list through the column
    /// converter one element at a time.
    /// </summary>
    public class CommonPipelineDefinitionConverter : ReferenceTypeConverter<ICommonPipelineDefinitionState, SerializationModel.SCommonPipelineDefinition>, ICommonPipelineDefinitionConverter
    {
        public CommonPipelineDefinitionConverter(ICommonPipelineColumnConverter commonPipelineColumnConverter)
        {
            _commonPipelineColumnConverter = commonPipelineColumnConverter;
        }

        /// <summary>
        /// Select and ToList keep the column order and run every column conversion right away. A
        /// null Columns list makes Select throw ArgumentNullException.
        /// </summary>
        protected override ICommonPipelineDefinitionState ToDomainModelWhenNotNull(SerializationModel.SCommonPipelineDefinition serializationModel)
        {
            return new CommonPipelineDefinitionState { Columns = serializationModel.Columns.Select(c => _commonPipelineColumnConverter.ToDomainModel(c)).ToList() };
        }

        /// <summary>
        /// Same column-by-column mapping in the other direction, also materialized into a new list.
        /// </summary>
        protected override SerializationModel.SCommonPipelineDefinition ToSerializationModelWhenNotNull(ICommonPipelineDefinitionState domainModel)
        {
            return new SerializationModel.SCommonPipelineDefinition
            {
                Columns = domainModel.Columns.Select(c=>_commonPipelineColumnConverter.ToSerializationModel(c)).ToList()
            };
        }

        private ICommonPipelineColumnConverter _commonPipelineColumnConverter;
    }

    /// <summary>
    /// Converts one pipeline column; name and description go through the localizable string
    /// converter and the data type through its own converter.
    /// </summary>
    public class CommonPipelineColumnConverter : ReferenceTypeConverter<CommonPipelineColumn, SerializationModel.SCommonPipelineColumn>, ICommonPipelineColumnConverter
    {
        public CommonPipelineColumnConverter(IColumnDataTypeConverter dataTypeConverter, ILocalizableStringConverter localizableStringConverter)
        {
            _dataTypeConverter = dataTypeConverter;
            _localizableStringConverter = localizableStringConverter;
        }

        /// <summary>
        /// The raw stored Id is wrapped in CommonPipelineColumnId, and the values are passed
        /// positionally: id, name, description, data type, optional flag.
        /// </summary>
        protected override CommonPipelineColumn ToDomainModelWhenNotNull(SerializationModel.SCommonPipelineColumn serializationModel)
        {
            return new CommonPipelineColumn(
                new CommonPipelineColumnId(serializationModel.Id),
                _localizableStringConverter.ToDomainModel(serializationModel.Name),
                _localizableStringConverter.ToDomainModel(serializationModel.Description),
                _dataTypeConverter.ToDomainModel(serializationModel.DataType),
                serializationModel.Optional);
        }

        protected override SerializationModel.SCommonPipelineColumn ToSerializationModelWhenNotNull(CommonPipelineColumn domainModel)
        {
            return new SerializationModel.SCommonPipelineColumn
            {
                Id = domainModel.Id,
                Name = _localizableStringConverter.ToSerializationModel(domainModel.Name),
                Description = _localizableStringConverter.ToSerializationModel(domainModel.Description),
                DataType = _dataTypeConverter.ToSerializationModel(domainModel.DataType),
                Optional = domainModel.Optional
            };
        }

        private readonly IColumnDataTypeConverter _dataTypeConverter;

        private readonly ILocalizableStringConverter _localizableStringConverter;
    }

    /// <summary>
    /// Converts server details by delegating both the storage engine and the server edition to
    /// their converters.
    /// </summary>
    public class AnalysisServicesServerDetailsConverter : ReferenceTypeConverter<UI.ModelServers.AnalysisServicesServerDetails, SerializationModel.SAnalysisServicesServerDetails>, IAnalysisServicesServerDetailsConverter
    {
        public AnalysisServicesServerDetailsConverter(IStorageEngineConverter storageEngineConverter, IServerEditionConverter serverEditionConverter)
        {
            _storageEngineConverter = storageEngineConverter;
            _serverEditionConverter = serverEditionConverter;
        }

        protected override SerializationModel.SAnalysisServicesServerDetails ToSerializationModelWhenNotNull(UI.ModelServers.AnalysisServicesServerDetails domainModel)
        {
            return new SerializationModel.SAnalysisServicesServerDetails
            {
                StorageEngine = _storageEngineConverter.ToSerializationModel(domainModel.StorageEngine),
                ServerEdition = _serverEditionConverter.ToSerializationModel(domainModel.ServerEdition),

            };
        }

        protected override UI.ModelServers.AnalysisServicesServerDetails ToDomainModelWhenNotNull(SerializationModel.SAnalysisServicesServerDetails serializationModel)
        {
            return new UI.ModelServers.AnalysisServicesServerDetails()
            {
                StorageEngine = _storageEngineConverter.ToDomainModel(serializationModel.StorageEngine),
                ServerEdition = _serverEditionConverter.ToDomainModel(serializationModel.ServerEdition)
            };
        }

        private readonly IStorageEngineConverter _storageEngineConverter;

        private readonly IServerEditionConverter _serverEditionConverter;
    }

    /// <summary>
    /// Converts provisioned query options. It carries run-as-current-user, timeout, default catalog
    /// and show-hidden-objects, with no cache setting.
    /// </summary>
    public class ProvisionedAnalysisServicesQueryOptionsConverter : ReferenceTypeConverter<UI.ModelServers.ProvisionedAnalysisServicesQueryOptions, SerializationModel.SProvisionedAnalysisServicesQueryOptions>, IProvisionedAnalysisServicesQueryOptionsConverter
    {
        protected override SerializationModel.SProvisionedAnalysisServicesQueryOptions ToSerializationModelWhenNotNull(UI.ModelServers.ProvisionedAnalysisServicesQueryOptions domainModel)
        {
            return new SerializationModel.SProvisionedAnalysisServicesQueryOptions
            {
                RunQueryAsCurrentUser = domainModel.RunQueryAsCurrentUser,
                Timeout = domainModel.Timeout,
                DefaultCatalog = domainModel.DefaultCatalog,
                ShowHiddenObjects = domainModel.ShowHiddenObjects
            };
        }

        /// <summary>
        /// Constructor arguments are positional: run as current user, timeout, default catalog,
        /// show hidden objects.
        /// </summary>
        protected override UI.ModelServers.ProvisionedAnalysisServicesQueryOptions ToDomainModelWhenNotNull(SerializationModel.SProvisionedAnalysisServicesQueryOptions serializationModel)
        {
            return new UI.ModelServers.ProvisionedAnalysisServicesQueryOptions(serializationModel.RunQueryAsCurrentUser,
                serializationModel.Timeout, serializationModel.DefaultCatalog, serializationModel.ShowHiddenObjects );
        }
    }

    /// <summary>
    /// The attribute registers this class with the container as a single shared instance under
    /// IModelRoleWarehouseOptionsConverter.
    /// </summary>
    [Autofac.AttributeExtensions.SingleInstance(As = new[] {typeof(IModelRoleWarehouseOptionsConverter) })]
    public class ModelRoleWarehouseOptionsConverter :
        ReferenceTypeConverter<ObmeDor.Core.Security.IModelRoleWarehouseOptionsState,
        ObmeDor.SerializationModel.SRoleWarehouseOptions>, IModelRoleWarehouseOptionsConverter
    {
        // Flattens the nested SqlUser state into separate stored fields next to the CreateAdUsers
        // flag.
        protected override ObmeDor.SerializationModel.SRoleWarehouseOptions ToSerializationModelWhenNotNull(
            ObmeDor.Core.Security.IModelRoleWarehouseOptionsState domainModel)
        {
            return new ObmeDor.SerializationModel.SRoleWarehouseOptions
            {
                CreateSqlUser = domainModel.SqlUser.ShouldCreate,
                ShouldUseRoleNameForSqlUserName = domainModel.SqlUser.ShouldUseRoleNameForUserName,
                SqlUserName = domainModel.SqlUser.CustomUserName,
                SqlUserPassword = domainModel.SqlUser.Password,
                
                CreateAdUsers = domainModel.CreateAdUsers
            };
        }

        // Rebuilds the nested SQL user state from the flat fields and wraps it with the
        // CreateAdUsers flag.
        protected override ObmeDor.Core.Security.IModelRoleWarehouseOptionsState ToDomainModelWhenNotNull(
            ObmeDor.SerializationModel.SRoleWarehouseOptions serializationModel)
        {
            // The ModelRoleSqlUserState arguments go in the order create flag, use-role-name flag,
            // custom user name, password, matching the fields read from SqlUser when saving.
            return new ObmeDor.Core.Security.ModelRoleWarehouseOptionsState(new ObmeDor.Core.Security.ModelRoleSqlUserState(serializationModel.CreateSqlUser, serializationModel.ShouldUseRoleNameForSqlUserName, serializationModel.SqlUserName, serializationModel.SqlUserPassword), serializationModel.CreateAdUsers);
        }
    }
}
