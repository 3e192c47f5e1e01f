/*
 * Presents a stored OLAP data source as a server connection by holding a reference to it and
 * reading each setting through that reference on demand, so changes to the data source show up
 * without rebuilding this object. The checks come in layers: CurrentUserHasAccess gates
 * ComparisonString, IsValid answers yes or no, and EnsureValid throws a localized error naming the
 * first problem it finds.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Pelvazo.Attributes;
using Pelvazo.Security;
using GarmeFen.Core;
using GarmeFen.Core.Localization;
using GarmeFen.Core.OAuthTokens;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Security;
using Pelvazo.Exceptions;
using Pelvazo.Text;

namespace GarmeFen.Resources.DataSources
{
	[Serializable]
	public class OlapServerConnectionInfo : IServerConnectionInfo, ISimpleServerConnectionInfo, IReferencesResources
	{
		public ResourceReference<OlapDataSource> OlapDataSource { get; [ForXmlSerializationOnly] set; }

		[ForXmlSerializationOnly]
		public OlapServerConnectionInfo() {}

		public OlapServerConnectionInfo(ResourceReference<OlapDataSource> olapDataSource)
		{
			OlapDataSource = olapDataSource ?? throw new ArgumentNullException(nameof(olapDataSource));
		}

		public static OlapServerConnectionInfo Create(OlapDataSource persistedOlapDataSourceInstance)
		{
			if (persistedOlapDataSourceInstance == null)
				throw new ArgumentNullException(nameof(persistedOlapDataSourceInstance));
			return new OlapServerConnectionInfo(new ResourceReference<OlapDataSource>(persistedOlapDataSourceInstance));
		}

		/// <summary>
		/// Goes through ResourceForRead on every access instead of caching the data source.
		/// </summary>
		private OlapDataSource DataSource => OlapDataSource.ResourceForRead;

		public bool CurrentUserHasAccess => OlapDataSource != null && OlapDataSource.IsUsable;

		public LocalizableString Caption => OlapDataSource.Name;

		public string Path => OlapDataSource.FolderPath;

		public Guid Id => OlapDataSource.Id;

		public bool ShowHiddenObjects => DataSource.ShowHiddenObjects;

		public string Server => DataSource.Server;

		/// <summary>
		/// The stored timeout is passed through QueryTimeoutProvider rather than used directly.
		/// </summary>
		public int Timeout => QueryTimeoutProvider.GetDerivedTimeout(DataSource);

		public string ConnectionString
		{
			get
			{
				// With Server "srv" and a derived timeout of 60, this yields "Data
				// Source=srv;timeout=60;".
				return string.Format("Data Source={0};timeout={1};", Server, Timeout);
			}
		}

		public OAuthTokenId AccessTokenReference => null;

		public IImpersonationCredentials ImpersonationCredentials => DataSource.ImpersonationCredentials;

		public AnalysisServicesLoginType ConnectAsAccount => DataSource.ConnectAsAccount;

		public bool RunQueryAsCurrentUser => DataSource.RunQueryAsCurrentUser;

		public bool CacheQueryResults => DataSource.CacheQueryResults;

		public bool IsValid
		{
			get
			{
				// Returns false instead of throwing when the reference, the data source or the
				// server name is missing. Access is not checked here.
				return OlapDataSource != null &&
					   DataSource != null &&
					   Server != null &&
					   Server.IsNotEmpty();
			}
		}

		public string ComparisonString
		{
			get
			{
				// Without access, every data source compares as the same empty string, so none of
				// its settings appear in the result.
				if (!CurrentUserHasAccess)
					return string.Empty;
				return DataSource.ComparisonString;
			}
		}

		public StorageEngine StorageEngine => DataSource.StorageEngine;

		public string DefaultCatalog => DataSource.DefaultCatalog;

		public void EnsureValid()
		{
			// The checks run in this order, and the first failure throws: a missing or nonexistent
			// resource, then no permission, then an empty server name.
			if (OlapDataSource == null || !OlapDataSource.ResourceExists)
				throw new LocalizedException("Cube server not found", CoreConnectionText.Connection_NoDataSource);
			if (!OlapDataSource.IsUsable)
				throw new GarmeFen.Core.Security.SecurityException("No permission to view cube server", CoreConnectionText.Connection_DataSourceInaccessible);
			if (Server.IsNullOrEmpty())
				throw new LocalizedException("Server name not specified", CoreConnectionText.Connection_NoServer);
		}

		public bool IsVirtual => false;

		public IEnumerable<IResourceReference> GetResourceReferences()
		{
			// Yields nothing when no data source is set, and otherwise just that one reference.
			if (OlapDataSource != null)
			{
				yield return OlapDataSource;
			}
		}
	}
}
