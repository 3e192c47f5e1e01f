/*
 * Carries a data source's connection settings between server and client: the server and chosen
 * connect-as account with its credentials, optional Entra ID directory access, timeouts, query
 * caching, default catalog, storage engine, hidden-object display and parallelism limit.
 */
using System.ComponentModel.DataAnnotations;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Security;

namespace Pelvazo.Web.Core.Models.DataSource
{
	[UsedInTypeScript]
	public class ClientConnectionSettingsModel
	{
		public string Server { get; set;}
		public ConnectAsAccount ConnectAsRadioValue { get; set; }
		public string AppPoolServiceAccount { get; set; }
		public string DomainUserName { get; set; }
		public string Password { get; set; }
		public bool PasswordIsDirty { get; set; }
		public bool RunQueryAsLoggedInUser { get; set; }
		/// <summary>
		/// Init-only, so this can be set only in an object initializer or constructor, while the
		/// separate OverrideAppAuthentication flag stays freely settable.
		/// </summary>
		public AuthenticationProtocol AppAuthentication { get; init; }
		public bool OverrideAppAuthentication { get; set; }
		public bool EnableEntraIdDirectoryAccess { get; set; }
		public string EntraIdTenant { get; set; }
		public string EntraIdClientId { get; set; }
		public string EntraIdClientSecret { get; set; }
		public int Timeout { get; set; }
		public bool CacheQueryResults { get; set; }
		public string DefaultCatalog { get; set; }
		public StorageEngine StorageEngine { get; set; }
		public bool ShowHiddenObjects { get; set; }
		public int MaxParallel { get; set; }
		[CanBeNull] public InteractiveAuthUserViewModel InteractiveAuthUser { get; set; }
		public int DefaultQueryTimeout { get; set; }
		/// <summary>
		/// Nullable, unlike the other timeout fields, so an absent value can be told apart from
		/// zero.
		/// </summary>
		public int? CustomTimeoutDaysToReset { get; set; }
	}
}
