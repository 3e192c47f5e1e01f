/*
 * Converts Analysis Services connection details between the stored form and the client settings
 * model, and defines the result types of connection tests. Reading copies the store into a new
 * model, adds the application pool account name, masks the password and adds query-timeout
 * defaults. Writing copies the edited fields back, clamps the timeout at zero, and then sets or
 * clears impersonation credentials. Because the password leaves masked, it is written back only
 * when the client marks it dirty. Test results join a cube server result and an optional warehouse
 * result into one status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using Pelvazo.Security;
using Pelvazo.Text;
using Pelvazo.Web.Core.Models;
using Pelvazo.Web.Core.Models.DataSource;

namespace Pelvazo.Web.Core.Resources.DataSource {
	/// <summary>
	/// Keeps only the application pool user; everything read or written lives in the store passed
	/// to each call.
	/// </summary>
	public class ConnectionDetailsAdapter : IConnectionDetailsAdapter {
		private readonly IApplicationPoolUser _applicationPoolUser;

		/// <summary>
		/// Initializes a new instance of the <see cref="ConnectionDetailsAdapter" /> class.
		/// </summary>
		/// <param name="applicationPoolUser">The application pool user.</param>
		/// <exception cref="System.ArgumentNullException">applicationPoolUser</exception>
		public ConnectionDetailsAdapter(IApplicationPoolUser applicationPoolUser) {
			// Failing here on null means GetConnectionSettings can read UserName without a check.
			_applicationPoolUser = applicationPoolUser ?? throw new ArgumentNullException(nameof(applicationPoolUser));
		}

		/// <summary>
		/// Gets the connection settings.
		/// </summary>
		/// <param name="connectionDetails">The connection details store.</param>
		/// <returns>ClientConnectionSettingsModel.</returns>
		public ClientConnectionSettingsModel GetConnectionSettings(IAnalysisServicesConnectionDetailsStore connectionDetails) =>
			new ClientConnectionSettingsModel {
				ConnectAsRadioValue = connectionDetails.ConnectAsAccount.ToClientModel(),
				AppPoolServiceAccount = _applicationPoolUser.UserName,
				DomainUserName = connectionDetails.ImpersonationCredentials.DomainUserName(),
				Password = connectionDetails.ImpersonationCredentials.Password.ToPasswordMask(),
				RunQueryAsLoggedInUser = connectionDetails.RunQueryAsCurrentUser,
				Server = connectionDetails.Server,
				Timeout = connectionDetails.Timeout,
				CacheQueryResults = connectionDetails.CacheQueryResults,
				StorageEngine = connectionDetails.StorageEngine,
				DefaultCatalog = connectionDetails.DefaultCatalog,
				ShowHiddenObjects = connectionDetails.ShowHiddenObjects,
				DefaultQueryTimeout = QueryTimeoutProvider.DefaultQueryTimeout,
				CustomTimeoutDaysToReset = QueryTimeoutProvider.GracePeriodDaysLeft()
			};

		/// <summary>
		/// Updates the connection details.
		/// </summary>
		/// <param name="connectionDetails">The connection details store.</param>
		/// <param name="connectionSettingsModel">The connection settings.</param>
		public void UpdateConnectionDetails(IAnalysisServicesConnectionDetailsStore connectionDetails, ClientConnectionSettingsModel? connectionSettingsModel) {
			// A null model leaves every stored setting unchanged.
			if (connectionSettingsModel == null) {
				return;
			}

			// Maps the client's connect-as choice back to the store's type, the reverse of the
			// ToClientModel call used when reading.
			connectionDetails.ConnectAsAccount = connectionSettingsModel.ConnectAsRadioValue.ToServerModel();
			connectionDetails.RunQueryAsCurrentUser = connectionSettingsModel.RunQueryAsLoggedInUser;
			connectionDetails.Server = connectionSettingsModel.Server;
			connectionDetails.CacheQueryResults = connectionSettingsModel.CacheQueryResults;
			connectionDetails.DefaultCatalog = connectionSettingsModel.DefaultCatalog;
			connectionDetails.ShowHiddenObjects = connectionSettingsModel.ShowHiddenObjects;
			// Negative timeouts are stored as zero: -5 becomes 0, while 30 stays 30.
			connectionDetails.Timeout = Math.Max(connectionSettingsModel.Timeout, 0);

			UpdateImpersonationCredentials(connectionDetails, connectionSettingsModel);
		}

		private static void UpdateImpersonationCredentials(IAnalysisServicesConnectionDetailsStore connectionDetails,
			ClientConnectionSettingsModel connectionSettingsModel) {
			// Only the alternate account keeps credentials; the combined domain and user string is
			// split into its two parts.
			if (connectionSettingsModel.ConnectAsRadioValue == Models.ConnectAsAccount.AlternateAccount) {
				connectionDetails.ImpersonationCredentials.Domain = connectionSettingsModel.DomainUserName.GetDomain();
				connectionDetails.ImpersonationCredentials.UserName = connectionSettingsModel.DomainUserName.GetUserName();

				// The model holds the masked password sent out by GetConnectionSettings, so the
				// stored password is replaced only when the client flags a change; otherwise the
				// existing one stays.
				if (connectionSettingsModel.PasswordIsDirty) {
					connectionDetails.ImpersonationCredentials.Password = connectionSettingsModel.Password;
				}
			} else {
				// Any other choice clears domain, user name and password, skipping the writes when
				// the credentials are already empty.
				if (!connectionDetails.ImpersonationCredentials.IsEmpty()) {
					connectionDetails.ImpersonationCredentials.Domain = string.Empty;
					connectionDetails.ImpersonationCredentials.UserName = string.Empty;
					connectionDetails.ImpersonationCredentials.Password = string.Empty;
				}
			}
		}
	}

	[UsedInTypeScript]
	public class TestConnectionsResult {
		/// <summary>
		/// null! only silences the nullable warning; OverallStatus dereferences this property, so
		/// it must be set before that is read.
		/// </summary>
		public AnalysisServicesTestConnectionResult CubeServerResult { get; set; } = null!;

		[CanBeNull]
		public TestConnectionResult? WarehouseResult { get; set; }

		/// <summary>
		/// A missing warehouse result counts as Pass; the overall status is the larger of the two
		/// enum values.
		/// </summary>
		public Status OverallStatus => new[] { WarehouseResult?.OverallStatus ?? Status.Pass, CubeServerResult.OverallStatus }.Max();

		/// <summary>
		/// Builds a new cube result with its OverallStatus at the enum default and no warehouse
		/// result, so the warehouse side counts as Pass.
		/// </summary>
		public static TestConnectionsResult Pass => new TestConnectionsResult {
			CubeServerResult = new AnalysisServicesTestConnectionResult(),
		};
	}

	[UsedInTypeScript]
	public class AnalysisServicesTestConnectionResult : TestConnectionResult {
		/// <summary>Gets or sets the catalogs.</summary>
		public IEnumerable<AnalysisServicesDatabaseInfo>? Databases { get; set; }
		public StorageEngine StorageEngine { get; set; }
	}

	[UsedInTypeScript]
	public class AnalysisServicesDatabaseInfo {
		/// <summary>
		/// Immutable name and caption of one database, as listed in a test result's Databases.
		/// </summary>
		public AnalysisServicesDatabaseInfo(string name, string caption) {
			Name = name;
			Caption = caption;
		}

		public string Name { get; }
		public string Caption { get; }
	}

	/// <summary>
	/// ConnectionResult.
	/// </summary>
	[UsedInTypeScript]
	public class TestConnectionResult {
		/// <summary>Gets or sets the overall status.</summary>
		public Status OverallStatus { get; set; }

		/// <summary>Gets the details.</summary>
		public IList<TestConnectionResultDetails> Details { get; } = new List<TestConnectionResultDetails>();
	}

	/// <summary>
	/// ConnectionDetail.
	/// </summary>
	[UsedInTypeScript]
	public class TestConnectionResultDetails {
		/// <summary>
		/// Status is fixed once built; only Message can change afterwards.
		/// </summary>
		public TestConnectionResultDetails(Status status, string message) {
			Status = status;
			Message = message;
		}

		/// <summary>
		/// Gets or sets the status.
		/// </summary>
		/// <value>The status.</value>
		public Status Status { get; }

		/// <summary>
		/// Gets or sets the message.
		/// </summary>
		/// <value>The message.</value>
		public string Message { get; set; }
	}
}
