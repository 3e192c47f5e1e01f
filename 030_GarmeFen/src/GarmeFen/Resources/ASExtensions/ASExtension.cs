/*
 * Models a resource that holds a set of CLR assembly files and installs them on an Analysis
 * Services server as one server assembly, named by UniqueName and tagged with a Version
 * annotation. The server connection is kept in a private field. Callers read it through a getter
 * that falls back to a Null connection, and the XML serializer reads it through a wrapper
 * property. IsDeployed, Deploy and Remove each open an impersonated AMO Server session on the
 * stored connection and turn OperationException into a localized ResourceException about AS
 * privileges. Deployment drops any same-named assembly, reconnects, adds a fresh one with every
 * file, and commits it with Update.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using JetBrains.Annotations;
using Microsoft.AnalysisServices;
using Pelvazo.Attributes;
using GarmeFen.Core.Security;
using GarmeFen.Resources.DataSources;
using GarmeFen.Resources.ASExtensions;
using GarmeFen.Resources.Olap;
using Pelvazo.Collections;
using Pelvazo.Olap;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.Connections;
using Pelvazo.Security;
using Pelvazo.Serialization;
using Pelvazo.Text;
using Pelvazo.Primitives;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core;
using Pelvazo.Exceptions;
using GarmeFen.Core.Resources;
using Annotation = Microsoft.AnalysisServices.Annotation;
using System;
using System.Xml.Linq;
using System.Xml.Serialization;
using Serilog;

namespace GarmeFen.Resources.ASExtensions
{
    [Serializable]
    [ResourceTypeInfo(typeof(ASExtensionTypeInfo))]
    public class ASExtension : Resource, IRequiresAServerConnection
    {
        public ASExtension()
        {
        }

        public const string SystemExtensions = "Pelvazo Extensions";

        /// <summary>
        /// Annotation key for the deployed server assembly: TryDeployTo writes Version under it,
        /// and GetAssemblyVersion reads it back for the version comparison.
        /// </summary>
        private const string VersionAnnotation = "Version";

        public const string UniqueNameNode = "UniqueName";

        /// <summary>
        /// Files to deploy, in list order. DeployTo demotes every Main flag after the first before
        /// deploying, so at most one Main file reaches the server.
        /// </summary>
        private List<AssemblyInfo> _assemblies = new List<AssemblyInfo>();

        /// <summary>
        /// May be null. The ServerConnection getter swaps in ServerConnectionInfo.Null so callers
        /// can read IsValid directly, while the serialization wrapper sees the raw value.
        /// </summary>
        private IServerConnectionInfo _serverConnection;

        public const string ASExtensionTypeName = nameof(ASExtension);

        public string UniqueName { get; set; }
        public string Version { get; set; }

        /// <summary>
        /// XmlSerializer cannot handle interface-typed properties, so the same field travels
        /// through SerializedServerConnection instead.
        /// </summary>
        [XmlIgnore]
        public IServerConnectionInfo ServerConnection
        {
            get { return _serverConnection ?? ServerConnectionInfo.Null; }
            set { _serverConnection = value; }
        }

        /// <summary>
        /// Wraps the raw field rather than the getter, so an unset connection is written out as
        /// null instead of as the Null fallback.
        /// </summary>
        public SerializableUnknownType<IServerConnectionInfo>
            SerializedServerConnection
        {
            [ForXmlSerializationOnly]
            get
            {
                return new SerializableUnknownType<IServerConnectionInfo>(
                    _serverConnection);
            }
            [ForXmlSerializationOnly]
            set
            {
                _serverConnection =
                    SerializableUnknownType.GetValue<IServerConnectionInfo>(value);
            }
        }

        #region IRequiresAServerConnection Members

        /// <summary>
        /// Takes the manager's default connection for this resource's organization. When there is
        /// no default it returns false and keeps the current connection.
        /// </summary>
        public bool TryResetConnection(IResourceConnectionManager connectionManager)
        {
            var newConnection = connectionManager.DefaultServerConnection(OrganizationId);
            if(newConnection is null) return false;
            
            ServerConnection = newConnection;
            return true;
        }

        public bool IsOnlyOneConnectionAvailable(
            IResourceConnectionManager connectionManager)
        {
            return connectionManager.IsOnlyOneServerConnectionAvailable(OrganizationId);
        }

        /// <summary>
        /// System content resolves against the current organization (Organization.CurrentSafe)
        /// rather than its own Organization. Both connection-manager calls go through this.
        /// </summary>
        private Guid OrganizationId
        {
            get
            {
                return IsSystemContent
                    ? GarmeFen.Core.Security.Organization.CurrentSafe.Id
                    : Organization.Id;
            }
        }

        /// <summary>
        /// The result comes only from the stored connection's IsValid, including the Null fallback
        /// when nothing is set.
        /// </summary>
        public bool IsConnectionValid(IResourceConnectionManager connectionManager)
        {
            return ServerConnection.IsValid;
        }


        #endregion

        /// <summary>
        /// When the connection implements IReferencesResources, its references are appended to the
        /// base list, so dependency tracking also follows the connection.
        /// </summary>
        public override IReadOnlyList<IResourceReference> GetRequiredResourceReferences()
        {
            var refs = base.GetRequiredResourceReferences();
            var connectionRefs = 
                ServerConnection is IReferencesResources refersToResources 
                    ? refersToResources.GetResourceReferences()
                    : [];
            return refs
                .Concat(connectionRefs)
                .ToArray();
        }

        /// <summary>
        /// Appends UniqueName to the base search metadata as an extra element named by
        /// UniqueNameNode.
        /// </summary>
        public override XElement GenerateSearchMetadata()
        {
            return base.GenerateSearchMetadata()
                .AddSerializedNode(UniqueName, ResourceXml.ResourceSerializerNamespaces,
                                   UniqueNameNode);
        }
        
        public List<AssemblyInfo> Assemblies { get { return _assemblies; } }

        /// <summary>
        /// True when any file is flagged Main. DeployTo returns early without one.
        /// </summary>
        public bool HasMainAssembly { get { return Assemblies.Exists(ai => ai.Main); } }

        /// <summary>
        /// Returns false without contacting any server when the stored connection is null or
        /// invalid.
        /// </summary>
        public bool IsDeployed()
        {
            if(ServerConnectionInfo.IsNullOrInvalid(ServerConnection)) return false;
            
            return IsDeployedTo(ServerConnection);
        }

        /// <summary>
        /// AMO permission failures arrive as OperationException. They are logged and rethrown as a
        /// localized ResourceException, while other exceptions propagate unchanged.
        /// </summary>
        public bool IsDeployedTo(ISimpleServerConnectionInfo serverConnection)
        {
            try
            {
                return TryIsDeployedTo(serverConnection);
            }
            catch(OperationException e)
            {
                Log.Warning(e, "An error occurred in {TypeName}", GetType().Name);
                throw new ResourceException("Insufficient AS privileges to check if cube extensions are deployed",
                    ResourceText.InsufficientASPrivileges);
            }
        }


        /// <summary>
        /// Returns false rather than throwing when no connection string can be built. Otherwise it
        /// is true only if the server has an assembly named UniqueName whose Version annotation is
        /// at least this Version.
        /// </summary>
        private bool TryIsDeployedTo(ISimpleServerConnectionInfo serverConnection)
        {
            using(serverConnection.CreateConnectionImpersonationContext())
            using(var server = new Server())
            {
                // The access token has to be attached before Connect, so the connection string
                // alone is enough to authenticate.
                AnalysisServicesAccessTokenPopulator.Instance.WithAccessTokenAuth(server, serverConnection);
                var connectionString =
                    StaticASConnectionStringBuilder.Instance.SystemConnectionString(
                        serverConnection);
                if(connectionString == null) return false;

                server.Connect(connectionString);
                return server.Assemblies.Cast<Assembly>()
                    .Any(a => a.Name == UniqueName && IsCurrentOrNewerVersion(a));
            }
        }

        /// <summary>
        /// Both strings must be non-empty and parse as System.Version, or the constructor throws.
        /// For example, deployed 2.1.0 against local 2.0.5 gives true, and deployed 2.0.9 against
        /// local 2.1 gives false. A missing annotation or an empty Version counts as not deployed.
        /// </summary>
        private bool IsCurrentOrNewerVersion(Assembly assembly)
        {
            var deployedVersion = GetAssemblyVersion(assembly);
            return Version.IsNotEmpty()
                && deployedVersion.IsNotEmpty()
                && new System.Version(deployedVersion) >= new System.Version(Version);
        }

        /// <summary>
        /// Returns null both when the annotation is absent and when it exists without a value.
        /// </summary>
        private string GetAssemblyVersion(Assembly assembly)
        {
            if(!assembly.Annotations.Contains(VersionAnnotation)) return null;
            return assembly.Annotations[VersionAnnotation].Value?.Value;
        }

        /// <summary>
        /// Does nothing at all when the stored connection is not valid.
        /// </summary>
        public void Deploy()
        {
            if(ServerConnection.IsValid) DeployTo(ServerConnection);
        }

        /// <summary>
        /// A resource with no Main file is skipped entirely. Extra Main flags are cleared before
        /// the server is contacted, which changes Assemblies itself.
        /// </summary>
        public void DeployTo(ISimpleServerConnectionInfo serverConnectionInfo)
        {
            if(!HasMainAssembly) return;
            MakeExtraMainAssembliesDependent();
            
            try
            {
                TryDeployTo(serverConnectionInfo);
            }
            catch (Microsoft.AnalysisServices.OperationException e)
            {
                Log.Warning(e, "An error occurred in {TypeName}", GetType().Name);
                throw new ResourceException("Insufficient AS privileges to deploy cube extensions", ResourceText.InsufficientASPrivileges);
            }
        }

        /// <summary>
        /// Skips files up to the first Main one, then clears Main on every later file. For example,
        /// flags [false, true, false, true] become [false, true, false, false].
        /// </summary>
        private void MakeExtraMainAssembliesDependent()
        {
            Assemblies.SkipWhile(ai => !ai.Main).Skip(1).ForEach(ai => ai.Main = false);
        }

        private void TryDeployTo(ISimpleServerConnectionInfo serverConnectionInfo)
        {
            using(serverConnectionInfo.CreateConnectionImpersonationContext())
            using(var server = new Server())
            {
                var connectionString =
                    StaticASConnectionStringBuilder.Instance.SystemConnectionString(
                        serverConnectionInfo);
                // Unlike the deployment check, which returns false, a missing connection string is
                // an error here.
                if(connectionString == null)
                {
                    throw new InvalidOperationException("Couldn't build connection string to deploy AS extension.");
                }
                AnalysisServicesAccessTokenPopulator.Instance.WithAccessTokenAuth(server, serverConnectionInfo);
                server.Connect(connectionString);
                // The mode is checked only after connecting, because it is a property of the
                // connected server.
                if(server.ServerMode == ServerMode.Tabular)
                {
                    // tabular servers have no support for CLR assemblies at all,
                    // they don't have classes like Assembly/ClrAssembly for all of Analysis Services.
                    throw new PelvazoExtensionsNotSupportedException(
                        "Tried to deploy AS extensions to a tabular database",
                        OlapText.Message_ExtensionsNotSupportedByTabular);
                }

                // The old assembly is dropped together with its dependents. The session is then
                // reopened, so the replacement is added through a new connection.
                if(server.Assemblies.ContainsName(UniqueName))
                {
                    RemoveFrom(server);
                    server.Disconnect();
                    server.Connect(connectionString);
                }

                // Created with service-account impersonation and the Safe permission set, and
                // stamped with Version so later IsDeployed checks have something to compare.
                var asAssembly = server.Assemblies.Add(UniqueName);
                asAssembly.ImpersonationInfo =
                    new ImpersonationInfo(ImpersonationMode.ImpersonateServiceAccount);
                
                asAssembly.PermissionSet = PermissionSet.Safe;
                asAssembly.Annotations.Add(new Annotation(VersionAnnotation, Version));

                // Each entry becomes one ClrAssemblyFile, Main or Dependent according to its flag.
                // Nothing is sent to the server until Update.
                foreach(var aInfo in Assemblies)
                {
                    var file = new ClrAssemblyFile(aInfo.Name,
                        aInfo.Main
                        ? ClrAssemblyFileType.Main
                        : ClrAssemblyFileType.Dependent);
                    file.Data.Add(aInfo.Data);
                    asAssembly.Files.Add(file);
                }
                asAssembly.Update();
            }
        }

        /// <summary>
        /// Skipped when the connection is invalid. Impersonation here is built directly from the
        /// connection's account type and credentials.
        /// </summary>
        public void Remove()
        {
            try
            {
                if(ServerConnection.IsValid)
                {
                    using(
                        new UserImpersonationContextFactory().Create(
                            ServerConnection.ConnectAsAccount.ToImpersonationType(),
                            ServerConnection.ImpersonationCredentials))
                    using(var server = new Server())
                    {
                        AnalysisServicesAccessTokenPopulator.Instance.WithAccessTokenAuth(server, ServerConnection);
                        server.Connect(
                            StaticASConnectionStringBuilder.Instance.
                                SystemConnectionString(
                                    ServerConnection));
                        RemoveFrom(server);
                    }
                }
            }
            catch (OperationException e)
            {
                Log.Warning(e, "An error occurred in {TypeName}", GetType().Name);
                throw new ResourceException("Insufficient AS privileges to remove cube extensions", ResourceText.InsufficientASPrivileges);
            }
        }

        /// <summary>
        /// A no-op when the assembly is absent. AlterOrDeleteDependents lets the drop go through
        /// even when server objects depend on the assembly.
        /// </summary>
        private void RemoveFrom(Server server)
        {
            if(server.Assemblies.ContainsName(UniqueName))
                server.Assemblies.GetByName(UniqueName).Drop(DropOptions.AlterOrDeleteDependents);
        }
    }

    /// <summary>
    /// Thrown by TryDeployTo when the target server runs in tabular mode.
    /// </summary>
    public class PelvazoExtensionsNotSupportedException : LocalizedException
    {
        public PelvazoExtensionsNotSupportedException(string logMessage, string advancedErrorMessage) : base(logMessage, advancedErrorMessage)
        {
        }
    }
}
