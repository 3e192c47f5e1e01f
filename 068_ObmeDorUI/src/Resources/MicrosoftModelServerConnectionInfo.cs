/*
 * Exposes a model server resource as server connection info by holding only a reference to it and
 * reading every connection setting through a private details store rebuilt on each access. The
 * store is chosen by matching the resource's cube kind (plain Analysis Services, provisioned,
 * Azure, or none), with an all-default store standing in when nothing can be read. Validity,
 * access and the comparison string all depend on whether the reference is present and usable, and
 * serialization carries only the resource id.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Core.Localization;
using GarmeFen.Core.OAuthTokens;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using ObmeDor.Ssas.Common;
using ObmeDor.UI.ModelServers;
using Pelvazo.Security;
using Pelvazo.Text;

namespace ObmeDor.UI.Resources
{
	[Serializable]
	public class MicrosoftModelServerConnectionInfo : IServerConnectionInfo, ISimpleServerConnectionInfo, IReferencesResources, ISerializable
	{
		/// <summary>
		/// Sole state of the object; every other member derives from it, so it must be set before
		/// any connection setting is read.
		/// </summary>
		private ResourceReference<MicrosoftModelServerResource> _modelServerResourceReference;

		public ResourceReference<MicrosoftModelServerResource> ModelServerResourceReference
		{
			get
			{
				return _modelServerResourceReference;
			}
			[ForXmlSerializationOnly]
			set
			{
				_modelServerResourceReference = value;
			}
		}

		[ForXmlSerializationOnly]
		public MicrosoftModelServerConnectionInfo()
		{
		}

		/// <summary>
		/// Wraps the resource in a reference with the default reference type and defers to the
		/// reference constructor.
		/// </summary>
		public MicrosoftModelServerConnectionInfo(MicrosoftModelServerResource modelServerResource)
			: this(new ResourceReference<MicrosoftModelServerResource>(modelServerResource, default(ResourceReferenceType)))
		{
		}

		public MicrosoftModelServerConnectionInfo(ResourceReference<MicrosoftModelServerResource> modelServerReference)
		{
			ModelServerResourceReference = modelServerReference;
		}

		public Guid Id
		{
			get
			{
				return ModelServerResourceReference.Id;
			}
		}

		/// <summary>
		/// This and the settings below each rebuild the details store on access, so they reflect
		/// the resource as it reads at that moment; with no readable resource they yield the
		/// default store's values.
		/// </summary>
		public string Server
		{
			get
			{
				return ConnectionDetailsStore.Server;
			}
		}

		public int Timeout
		{
			get
			{
				return ConnectionDetailsStore.Timeout;
			}
		}

		public IImpersonationCredentials ImpersonationCredentials
		{
			get
			{
				return ConnectionDetailsStore.ImpersonationCredentials;
			}
		}

		public AnalysisServicesLoginType ConnectAsAccount
		{
			get
			{
				return ConnectionDetailsStore.ConnectAsAccount;
			}
		}

		public bool RunQueryAsCurrentUser
		{
			get
			{
				return ConnectionDetailsStore.RunQueryAsCurrentUser;
			}
		}

		public bool CacheQueryResults
		{
			get
			{
				return ConnectionDetailsStore.CacheQueryResults;
			}
		}

		public StorageEngine StorageEngine
		{
			get
			{
				return ConnectionDetailsStore.StorageEngine;
			}
		}

		public string DefaultCatalog
		{
			get
			{
				return ConnectionDetailsStore.DefaultCatalog;
			}
		}

		public bool ShowHiddenObjects
		{
			get
			{
				return ConnectionDetailsStore.ShowHiddenObjects;
			}
		}

		public string ConnectionString
		{
			get
			{
				return ConnectionDetailsStore.ConnectionString;
			}
		}

		/// <summary>
		/// The OAuthToken should be set only on AzureAnalysisServicesServer accessed by OAuth
		/// </summary>
		public OAuthTokenId AccessTokenReference
		{
			get
			{
				// Only the OAuth login type exposes a token; of the four stores, only the Azure
				// one passes a token reference through, the others return null.
				if (ConnectionDetailsStore.ConnectAsAccount != AnalysisServicesLoginType.OAuthToken)
				{
					return null;
				}
				return ConnectionDetailsStore.AccessTokenReference;
			}
		}

		public bool IsValid
		{
			get
			{
				// The && order matters: Server is read only after the reference is known to be
				// present and usable, so a null reference gives false instead of reaching
				// ResourceForRead.
				return CurrentUserHasAccess && StringExtensions.IsNotEmpty(Server);
			}
		}

		public string ComparisonString
		{
			get
			{
				// Without access every such connection shares the same empty comparison string.
				if (!CurrentUserHasAccess)
				{
					return string.Empty;
				}
				// Concatenates the id with the modified time in invariant culture down to
				// hundredths of a second, so a change in Modified changes the string while the
				// thread's culture does not.
				return ModelServerResource.Id.ToString() + ModelServerResource.Modified.ToString("yy-MM-dd_HH:mm:ss.ff", CultureInfo.InvariantCulture);
			}
		}

		public bool CurrentUserHasAccess
		{
			get
			{
				return ModelServerResourceReference != null && ModelServerResourceReference.IsUsable;
			}
		}

		public LocalizableString Caption
		{
			get
			{
				return ModelServerResourceReference.Name;
			}
		}

		public string Path
		{
			get
			{
				return ModelServerResourceReference.FolderPath;
			}
		}

		/// <summary>
		/// Checks run from broadest to narrowest (existence, then usability, then server name), so
		/// each later check can rely on the earlier ones; an inaccessible resource raises a
		/// SecurityException, the other failures a LocalizedException.
		/// </summary>
		public void EnsureValid()
		{
			if (ModelServerResourceReference == null || !ModelServerResourceReference.ResourceExists)
			{
				throw new LocalizedException("Model server resource not found", CoreConnectionText.Connection_NoDataSource);
			}
			if (!ModelServerResourceReference.IsUsable)
			{
				throw new SecurityException("Model server inaccessible", CoreConnectionText.Connection_DataSourceInaccessible);
			}
			if (StringExtensions.IsNullOrEmpty(Server))
			{
				throw new LocalizedException("No server name specified", CoreConnectionText.Connection_NoServer);
			}
		}

		public bool IsVirtual => false;

		/// <summary>
		/// Never cached: each property access re-reads the resource and may construct a new
		/// wrapper.
		/// </summary>
		private IReadOnlyAnalysisServicesConnectionDetailsStore ConnectionDetailsStore
		{
			get
			{
				var modelServerResource = ModelServerResource;
				IReadOnlyAnalysisServicesConnectionDetailsStore result;
				if (modelServerResource == null)
				{
					result = null;
				}
				else
				{
					// Match picks one builder per cube kind: plain and Azure wrap their own
					// connection info, provisioned combines the organization's connection info
					// from the shared provider instance with the cube's provisioned state, and no
					// cube server gets the default store.
					result = modelServerResource.Data.Cube.Match<IReadOnlyAnalysisServicesConnectionDetailsStore>(analysisServices => new ConnectionDetailsStoreWrapper(analysisServices.ConnectionInfo), provisionedAnalysisServices => new ProvisionedConnectionDetailsStoreWrapper(ProvisionedAnalysisServicesConnectionInfoProvider.Instance.GetConnectionInfo(ModelServerResource.Organization.TypedId), provisionedAnalysisServices), azureAnalysisServices => new AzureConnectionDetailsStoreWrapper(azureAnalysisServices.ConnectionInfo), noCubeServer => new NullConnectionDetailsStore());
				}
				// The coalesce also covers a builder returning null, so callers never receive a
				// null store.
				return result ?? new NullConnectionDetailsStore();
			}
		}

		/// <summary>
		/// Reads through the reference, so the reference must be non-null; IsValid,
		/// ComparisonString and EnsureValid all check that first.
		/// </summary>
		private MicrosoftModelServerResource ModelServerResource
		{
			get
			{
				return ModelServerResourceReference.ResourceForRead;
			}
		}

		public IEnumerable<IResourceReference> GetResourceReferences()
		{
			return ModelServerResourceReference.Maybe();
		}

		/// <summary>
		/// Rebuilds the reference from the stored id alone with a null second argument; the
		/// resource is read through that reference when a setting is next asked for.
		/// </summary>
		protected MicrosoftModelServerConnectionInfo(SerializationInfo info, StreamingContext context)
		{
			var resourceId = (Guid)info.GetValue("ResourceId", typeof(Guid));
			ModelServerResourceReference = new ResourceReference<MicrosoftModelServerResource>(resourceId, null);
		}

		/// <summary>
		/// Writes only the resource id under the ResourceId key that the deserializing constructor
		/// reads back; the two key names must stay in step.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("ResourceId", ModelServerResourceReference.Id, typeof(Guid));
		}

		/// <summary>
		/// Adapts plain Analysis Services connection info to the store contract; values pass
		/// straight through except credentials, timeout and connection string, which are built on
		/// each read.
		/// </summary>
		private class ConnectionDetailsStoreWrapper : IReadOnlyAnalysisServicesConnectionDetailsStore
		{
			private AnalysisServicesServerConnectionInfo _cubeServerResource;

			public ConnectionDetailsStoreWrapper(AnalysisServicesServerConnectionInfo connectionInfo)
			{
				_cubeServerResource = connectionInfo;
			}

			public string Server => _cubeServerResource.Server;

			public AnalysisServicesLoginType ConnectAsAccount => _cubeServerResource.ConnectAsAccount;

			public IImpersonationCredentials ImpersonationCredentials => new TransientImpersonationCredentials(_cubeServerResource.UserName, _cubeServerResource.Password);

			public bool RunQueryAsCurrentUser => _cubeServerResource.RunQueryAsCurrentUser;

			/// <summary>
			/// Derived by the shared timeout provider from the connection info rather than read
			/// directly, and it feeds the connection string.
			/// </summary>
			public int Timeout => QueryTimeoutProvider.GetDerivedTimeout(_cubeServerResource);

			public bool CacheQueryResults => _cubeServerResource.CacheQueryResults;

			public string DefaultCatalog => _cubeServerResource.DefaultCatalog;

			public StorageEngine StorageEngine => _cubeServerResource.StorageEngine;

			public ServerEdition ServerEdition => _cubeServerResource.ServerEdition;

			public bool ShowHiddenObjects => _cubeServerResource.ShowHiddenObjects;

			/// <summary>
			/// For example, server cube01 with a derived timeout of 30 gives Data
			/// Source=cube01;timeout=30;.
			/// </summary>
			public string ConnectionString => $"Data Source={Server};timeout={Timeout};";

			public OAuthTokenId AccessTokenReference => null;
		}

		/// <summary>
		/// Same shape as the plain wrapper, but it also passes through the OAuth token reference
		/// and can append account details to the connection string.
		/// </summary>
		private class AzureConnectionDetailsStoreWrapper : IReadOnlyAnalysisServicesConnectionDetailsStore
		{
			private AzureAnalysisServicesServerConnectionInfo _cubeServerResource;

			public AzureConnectionDetailsStoreWrapper(AzureAnalysisServicesServerConnectionInfo connectionInfo)
			{
				_cubeServerResource = connectionInfo;
			}

			public string Server => _cubeServerResource.Server;

			public AnalysisServicesLoginType ConnectAsAccount => _cubeServerResource.ConnectAsAccount;

			public IImpersonationCredentials ImpersonationCredentials => new TransientImpersonationCredentials(_cubeServerResource.UserName, _cubeServerResource.Password);

			public bool RunQueryAsCurrentUser => _cubeServerResource.RunQueryAsCurrentUser;

			public int Timeout => QueryTimeoutProvider.GetDerivedTimeout(_cubeServerResource);

			public bool CacheQueryResults => _cubeServerResource.CacheQueryResults;

			public string DefaultCatalog => _cubeServerResource.DefaultCatalog;

			public StorageEngine StorageEngine => _cubeServerResource.StorageEngine;

			public ServerEdition ServerEdition => _cubeServerResource.ServerEdition;

			public bool ShowHiddenObjects => _cubeServerResource.ShowHiddenObjects;

			public string ConnectionString => $"Data Source={Server};timeout={Timeout};{UserDetails()}";

			public OAuthTokenId AccessTokenReference => _cubeServerResource.AccessTokenReference;

			/// <summary>
			/// Adds account details only for user name and password login; any other login type,
			/// such as OAuth, leaves the connection string with just data source and timeout.
			/// </summary>
			private string UserDetails()
			{
				if (ConnectAsAccount != AnalysisServicesLoginType.UserNameAndPassword)
				{
					return string.Empty;
				}
				return "User ID=" + _cubeServerResource.UserName + ";Password=" + _cubeServerResource.Password + ";Persist Security Info=True;Impersonation Level=Impersonate;";
			}
		}

		/// <summary>
		/// For provisioned servers most values come from a provisioned details store that combines
		/// the organization's connection info with this cube's state, built once per wrapper.
		/// </summary>
		private class ProvisionedConnectionDetailsStoreWrapper : IReadOnlyAnalysisServicesConnectionDetailsStore
		{
			private IAnalysisServicesServerConnectionInfo _cubeServerResource;

			private readonly ProvisionedAnalysisServicesConnectionDetailsStore _provisionedConnectionDetailsStore;

			public ProvisionedConnectionDetailsStoreWrapper(IAnalysisServicesServerConnectionInfo connectionInfo, IProvisionedAnalysisServicesCubeServerState cubeServer)
			{
				_cubeServerResource = connectionInfo;
				_provisionedConnectionDetailsStore = new ProvisionedAnalysisServicesConnectionDetailsStore(_cubeServerResource, cubeServer);
			}

			public string Server => _provisionedConnectionDetailsStore.Server;

			public AnalysisServicesLoginType ConnectAsAccount => _provisionedConnectionDetailsStore.ConnectAsAccount;

			/// <summary>
			/// Credentials alone bypass the provisioned store and come straight from the
			/// organization's connection info.
			/// </summary>
			public IImpersonationCredentials ImpersonationCredentials => new TransientImpersonationCredentials(_cubeServerResource.UserName, _cubeServerResource.Password);

			public bool RunQueryAsCurrentUser => _provisionedConnectionDetailsStore.RunQueryAsCurrentUser;

			public int Timeout => QueryTimeoutProvider.GetDerivedTimeout(_provisionedConnectionDetailsStore);

			public bool CacheQueryResults => _provisionedConnectionDetailsStore.CacheQueryResults;

			public string DefaultCatalog => _provisionedConnectionDetailsStore.DefaultCatalog;

			public StorageEngine StorageEngine => _provisionedConnectionDetailsStore.StorageEngine;

			public ServerEdition ServerEdition => _provisionedConnectionDetailsStore.ServerEdition;

			public bool ShowHiddenObjects => _provisionedConnectionDetailsStore.ShowHiddenObjects;

			public string ConnectionString => $"Data Source={Server};timeout={Timeout};";

			public OAuthTokenId AccessTokenReference => null;
		}

		private class NullConnectionDetailsStore : IReadOnlyAnalysisServicesConnectionDetailsStore
		{
			public string Server { get; }

			public AnalysisServicesLoginType ConnectAsAccount { get; }

			public IImpersonationCredentials ImpersonationCredentials { get; }

			public bool RunQueryAsCurrentUser { get; }

			public int Timeout { get; }

			public bool CacheQueryResults { get; }

			public string DefaultCatalog { get; }

			public StorageEngine StorageEngine { get; }

			public ServerEdition ServerEdition { get; }

			public bool ShowHiddenObjects { get; }

			public string ConnectionString { get; }

			public OAuthTokenId AccessTokenReference { get; }
		}

		/// <summary>
		/// Contract shared by the four stores so ConnectionDetailsStore can return any of them and
		/// the outer properties need not know the cube kind.
		/// </summary>
		private interface IReadOnlyAnalysisServicesConnectionDetailsStore
		{
			string Server { get; }

			AnalysisServicesLoginType ConnectAsAccount { get; }

			IImpersonationCredentials ImpersonationCredentials { get; }

			bool RunQueryAsCurrentUser { get; }

			int Timeout { get; }

			bool CacheQueryResults { get; }

			string DefaultCatalog { get; }

			StorageEngine StorageEngine { get; }

			ServerEdition ServerEdition { get; }

			bool ShowHiddenObjects { get; }

			string ConnectionString { get; }

			[CanBeNull]
			OAuthTokenId AccessTokenReference { get; }
		}
	}
}
