/*
 * Builds the option lists for choosing an Analysis Services data source, then a catalog on it,
 * then a cube in that catalog, for the organization and user given at construction. Each step
 * resolves server connection info by data source id through the connection provider. Catalogs come
 * from the AMO data manager, and cubes come from a cube provider requested on each call. The
 * Retrieve methods wrap the lists in a ConnectionResult, prepend an empty-keyed placeholder when
 * there is more than one choice, and turn a LocalizedException or an empty list into an error
 * message. DataSources, Databases and Cubes return the bare key/display-text pairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using JetBrains.Annotations;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Controls.UserControls.ModalPopups;
using GarmeFen.Portal.Controls.UserControls.ModalPopups.SetConnection;
using GarmeFen.Resources.Olap.Connection.Amo;
using Pelvazo.CubeModel;
using Pelvazo.Exceptions;
using Pelvazo.Query.Connections;
using Pelvazo.Collections;
using UsedImplicitlyAttribute = JetBrains.Annotations.UsedImplicitlyAttribute;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.DataSource
{
	public class ConnectionPresenter
	{
		private readonly IAllAnalysisServicesConnectionProvider _connectionProvider;
		private readonly IAmoServerDataManager _amoServerDataManager;
		private readonly ICubeProviderFactory _cubeProviderFactory;
		private readonly Organization _organization;
		private readonly IUserProvider _currentUser;

		public ConnectionPresenter(IAllAnalysisServicesConnectionProvider connectionProvider, IAmoServerDataManager amoServerDataManager, ICubeProviderFactory cubeProviderFactory, Organization organization, IUserProvider currentUser)
		{
			_connectionProvider = connectionProvider;
			_amoServerDataManager = amoServerDataManager;
			_cubeProviderFactory = cubeProviderFactory;
			_organization = organization;
			_currentUser = currentUser;
		}

		#region Retrieve Data Source List

		/// <summary>
		/// Carries the no-data-sources message; DataSources throws it and RetrieveDataSourceList
		/// catches it as a LocalizedException.
		/// </summary>
		[UsedImplicitly(ImplicitUseTargetFlags.Itself)]
		private class NoCubeServersAvailableException : LocalizedException
		{
			public NoCubeServersAvailableException(string advancedErrorMessage) : base("No cube servers available", advancedErrorMessage) { }
		}

		public ConnectionResult RetrieveDataSourceList()
		{
			ConnectionResult result = new ConnectionResult();
			try
			{
				// When DataSources throws, Items stays empty and the exception message becomes
				// ErrorMessage.
				result.Items.AddRange(DataSources());
			}
			catch (LocalizedException exception)
			{
				result.ErrorMessage = exception.Message;
			}

			// The placeholder is only added when there is a real choice, so a single data source
			// is returned alone.
			if (result.Items.Count > 1)
			{
				result.Items.Insert(0, new KeyValuePair<string, string>(string.Empty, SetConnectionText.Label_SelectDatasource));
			}

			return result;
		}

		public IReadOnlyCollection<KeyValuePair<string, string>> DataSources()
		{
			// Identifiers without connection info, or whose storage type should not be shown, are
			// dropped before any naming is decided.
			List<AnalysisServicesConnectionIdentifier> dataSourceIdentifiers = _connectionProvider.GetAvailableConnectionIdentifiers(_organization.Id)
				.Where(ShouldShowServerBasedOnStorageType).ToList();

			// If any two remaining entries share a Name, every entry shows FullName; for example,
			// two servers both named "Sales" then become distinguishable. The key is always the
			// identifier's Guid as a string.
			bool displayFullName = dataSourceIdentifiers.ContainsDuplicates(d => d.Name);

			var result = dataSourceIdentifiers
				.Select(identifier => new KeyValuePair<string, string>(identifier.Id.ToString(), displayFullName ? identifier.FullName : identifier.Name))
				.OrderBy(kv => kv.Value).ToList();


			// An empty list is raised as an error rather than returned; the contact-designer hint
			// is appended only for users without design permission on OlapDataSource.
			if (result.None())
			{
				var userHasDesignPermission = SecurityService.CanDesignType(_organization, typeof(GarmeFen.Resources.DataSources.OlapDataSource), _currentUser.User);

				throw new NoCubeServersAvailableException
					(SetConnectionText.Message_NoDataSources + (userHasDesignPermission ? string.Empty : " " + SetConnectionText.Message_ContactDesigner));
			}

			return result;
		}


		private bool ShouldShowServerBasedOnStorageType(AnalysisServicesConnectionIdentifier ci)
		{
			// Ids with no connection info are hidden from the list.
			IServerConnectionInfo serverConnectionInfo = _connectionProvider.GetServerConnectionInfo(ci.Id);

			if (serverConnectionInfo is null)
			{
				return false;
			}
			return ServerConnectionInfo.ShouldShowServerBasedOnStorageType(serverConnectionInfo);
		}
		#endregion

		#region Retrieve Catalog List

		/// <summary>
		/// For an unknown dataSourceId, the whole block is skipped and the result has neither items
		/// nor an error message.
		/// </summary>
		public ConnectionResult RetrieveCatalogList(Guid dataSourceId)
		{
			ConnectionResult result = new ConnectionResult();
			IServerConnectionInfo serverConnectionInfo = _connectionProvider.GetServerConnectionInfo(dataSourceId);

			if (serverConnectionInfo != null)
			{
				try
				{
					// Default is set before listing, so it is kept even if Databases throws.
					result.Default = serverConnectionInfo.DefaultCatalog;
					result.Items.AddRange(Databases(serverConnectionInfo));

					// With catalogs A and B and default B, no placeholder is added; with default
					// C, a placeholder is prepended, because none of the keys matches.
					if (result.Items.Count > 1 && result.Items.None(i => i.Key == serverConnectionInfo.DefaultCatalog))
					{
						result.Items.Insert(0, new KeyValuePair<string, string>(string.Empty, SetConnectionText.Label_SelectCatalog));
					}
				}
				catch (LocalizedException exception)
				{
					result.ErrorMessage = exception.Message;
				}
				// This runs after the catch, so an empty list replaces any exception message with
				// the no-catalogs text.
				if (result.Items.None())
				{
					result.ErrorMessage = SetConnectionText.Message_NoCatalogsForDataSource;
				}
			}
			return result;
		}

		/// <summary>
		/// Unlike RetrieveCatalogList, this catches nothing and returns an empty list for an
		/// unknown id.
		/// </summary>
		public IReadOnlyCollection<KeyValuePair<string, string>> Databases(Guid dataSourceId)
		{
			IServerConnectionInfo serverConnectionInfo = _connectionProvider.GetServerConnectionInfo(dataSourceId);

			return serverConnectionInfo != null ? Databases(serverConnectionInfo) : new List<KeyValuePair<string, string>>();
		}

		private IReadOnlyCollection<KeyValuePair<string, string>> Databases(IServerConnectionInfo serverConnectionInfo)
		{
			// Catalogs that share a caption get their names appended, and the list is sorted by
			// the final display text; for example, two catalogs captioned "Finance" named F1 and
			// F2 become "Finance [F1]" and "Finance [F2]".
			return _amoServerDataManager.GetCatalogs(serverConnectionInfo)
				.GroupBy(c => c.Caption).SelectMany(g => g.Select(c => DatabaseNameCaptionPair(c, serverConnectionInfo, g.CountGreaterThan(1))))
				.OrderBy(c => c.Value).ToList();
		}

		private static KeyValuePair<string, string> DatabaseNameCaptionPair(IPelvazoCatalog catalog, IServerConnectionInfo serverConnectionInfo, bool includeNameInCaption)
		{
			string caption = catalog.Caption;
			if (includeNameInCaption)
			{
				caption += " [" + catalog.Name + "]";
			}
			// The default catalog is matched by Name, not caption, and is wrapped with
			// Format_Default after any name suffix has been added.
			if (catalog.Name == serverConnectionInfo.DefaultCatalog)
			{
				caption = string.Format(ModalPopupText.Format_Default, caption);
			}
			return new KeyValuePair<string, string>(catalog.Name, caption);
		}

		#endregion

		#region Retreive Cube List

		public ConnectionResult RetrieveCubeList(Guid dataSourceId, string selectedCatalogName, bool nativeCubesOnly)
		{
			try
			{
				return GetCubes(dataSourceId, selectedCatalogName, nativeCubesOnly);
			}
			catch (LocalizedException exception)
			{
				// A LocalizedException from the connection lookup or the cube provider becomes an
				// error result with no items.
				return new ConnectionResult { ErrorMessage = exception.Message };
			}
		}

		private ConnectionResult GetCubes(Guid dataSourceId, string database, bool nativeCubesOnly)
		{
			IEnumerable<KeyValuePair<string, string>> cubes = Cubes(dataSourceId, database, nativeCubesOnly);
			ConnectionResult result = new ConnectionResult();
			result.Items.AddRange(cubes);
			// This uses the same placeholder rule as the data sources; an unknown data source
			// yields no cubes and so gets the no-cubes message.
			if (result.Items.Count > 1)
			{
				result.Items.Insert(0, new KeyValuePair<string, string>(string.Empty, SetConnectionText.Label_SelectCube));
			}
			else if (result.Items.None())
			{
				result.ErrorMessage = SetConnectionText.Message_NoCubesForCatalog;
			}
			return result;
		}

		public IReadOnlyCollection<KeyValuePair<string, string>> Cubes(Guid dataSourceId, string database, bool nativeCubesOnly)
		{
			IServerConnectionInfo connectionInfo = _connectionProvider.GetServerConnectionInfo(dataSourceId);
			if (connectionInfo == null)
			{
				return new List<KeyValuePair<string, string>>();
			}

			// A cube provider is requested on every call for this organization, connection,
			// catalog and native-only flag.
			var cubeProvider = _cubeProviderFactory.GetCubeProvider(_organization.Id, connectionInfo, database, nativeCubesOnly);

			// The display text falls back to NativeCubeName when Caption or its Value is null; the
			// same text drives ordering and the value, and the key is CubeId.
			return cubeProvider.Cubes
				.OrderBy(c => c.Caption?.Value ?? c.NativeCubeName)
				.Select(c => new KeyValuePair<string, string>(c.CubeId, c.Caption?.Value ?? c.NativeCubeName))
				.ToList();
		}

		#endregion

	}
}
