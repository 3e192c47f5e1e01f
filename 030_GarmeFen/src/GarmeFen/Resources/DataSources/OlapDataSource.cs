/*
 * Stores the settings for one Analysis Services server as a persisted resource: address, timeout,
 * credentials, login type, caching and default catalog. Other code reaches the server through
 * CreateServerConnectionInfo, which wraps this instance in a resource reference. The storage
 * engine is fetched from the server on first use and then cached. ComparisonString flattens the
 * settings into one string so data sources can be compared.
 */
using System;
using System.Xml.Serialization;
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Core.OAuthTokens;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using GarmeFen.Resources.Olap.Connection.Amo;
using Pelvazo.Security;
using Pelvazo.Text;

namespace GarmeFen.Resources.DataSources
{
	[Serializable]
	[ResourceTypeInfo(typeof(OlapDataSourceTypeInfo))]
	public class OlapDataSource : Resource, IAnalysisServicesConnectionDetailsStore
	{
		public const string OlapDataSourceTypeName = "OlapDataSource";

		[NonSerialized]
		private StorageEngine? _storageEngine;

		public OlapDataSource()
		{
			ImpersonationCredentials = new ImpersonationCredentials();
			CacheQueryResults = true;
			ShowHiddenObjects = false;
			// Cloud installs default to Azure AD login, and other installs to the application pool
			// account.
			ConnectAsAccount = IsInCloudStaticSetting.Instance.Value ? AnalysisServicesLoginType.AzureAD : AnalysisServicesLoginType.ApplicationPoolUser;
		}

		[XmlAttribute]
		public string Server { get; set; }
		[XmlAttribute]
		public int Timeout { get; set; }

		public ImpersonationCredentials ImpersonationCredentials { get; set; }
		IImpersonationCredentials IAnalysisServicesConnectionDetailsStore.ImpersonationCredentials => ImpersonationCredentials;
		[XmlElement("RunQueryAsUser")]
		public bool RunQueryAsCurrentUser { get; set; }

		public bool CacheQueryResults { get; set; }
		public bool ShowHiddenObjects { get; set; }
		[XmlAttribute] public string DefaultCatalog { get; set; }

		[XmlIgnore]
		public StorageEngine StorageEngine
		{
			get
			{
				// A failed refresh leaves the field null. The getter then returns the enum default
				// and asks the server again on every later read.
				if (_storageEngine == null) TryRefreshStorageEngine();
				return _storageEngine.GetValueOrDefault();
			}
			set { _storageEngine = value; }
		}

		public StorageEngine? SerializedStorageEngine { [ForXmlSerializationOnly] get { return _storageEngine; } [ForXmlSerializationOnly] set { _storageEngine = value; } }

		[XmlIgnore]
		public ServerEdition ServerEdition { get; set; }

		public IServerConnectionInfo CreateServerConnectionInfo()
		{
			return OlapServerConnectionInfo.Create(this);
		}

		public string ComparisonString
		{
			get
			{
				// The values are joined with commas in this fixed order, with Id first. Two
				// sources with identical settings but different ids therefore still differ.
				return new[]
					{
						Id.ToString(),
						Server,
						Timeout.ToPlainString(),
						ImpersonationCredentials.Domain,
						ImpersonationCredentials.UserName,
						ImpersonationCredentials.PasswordEncrypted,
						RunQueryAsCurrentUser.ToString(),
						CacheQueryResults.ToString(),
						ShowHiddenObjects.ToString(),
						DefaultCatalog
					}.Join(",");
			}
		}

		private IDatabaseConnectionInfo DefaultDatabaseConnectionInfo =>new Pelvazo.Olap.DatabaseConnectionInfo(CreateServerConnectionInfo(), DefaultCatalog);

		public AnalysisServicesLoginType ConnectAsAccount { get; set; }

		public override void ApplyDefaults(IOrganizationScopedProfile userProfile, object args)
		{
			base.ApplyDefaults(userProfile, args);
			// Runs after the base defaults and overrides them: the timeout comes from the system
			// setting, the password is blanked, caching is on, and queries run as the current
			// user, which the constructor leaves off.
			Timeout = StaticSettingFactory.GetSystemSetting<DefaultQueryTimeoutSeconds>().Value;
			ImpersonationCredentials.Password = string.Empty;
			CacheQueryResults = true;
			RunQueryAsCurrentUser = true;
		}

		public void TryRefreshStorageEngine()
		{
			try
			{
				_storageEngine = StaticAmoServerDataManager.Instance.GetStorageEngine(DefaultDatabaseConnectionInfo.ServerConnectionInfo);
			}
			catch
			{
			}
		}

	}
}
