/*
 * Decides whether publishing the current design model would push the count of licensed data source
 * connections past the limit in the stored license, and reports the result as this job's error
 * state. PerformAction reads the limit, then takes the current total, removes the published
 * model's share and adds the design model's share. It stores the outcome in
 * LicensedDataSourceLimitExceeded, which IsInError returns. ErrorBehavior asks the license
 * evaluator on every read: Continue while the license is in grace, Fail otherwise.
 */
using System.Linq;
using System.Threading;

using Serilog;

using ObmeDor.Core.Jobs;
using ObmeDor.Core.DomainModel.Processing.Jobs;

using ObmeDor.UI.Resources;

using GarmeFen.Core.Licensing;
using GarmeFen.Licensing;
using GarmeFen.Licensing.LicenseProvider;

namespace ObmeDor.UI.Processing
{
	public class CheckDataSourceLicenseJob : Job
	{
		/// <summary>
		/// Supplies the data sources of the model being designed, which would replace the published
		/// ones.
		/// </summary>
		private readonly IDesignModelSubResourcePropertiesProvider designModelSubResourcePropertiesProvider;
		/// <summary>
		/// Supplies the data sources of the currently published model, which are already part of
		/// the total count.
		/// </summary>
		private readonly IPublishedModelSubResourcePropertiesProvider publishedModelSubResourcePropertiesProvider;
		private readonly ILicensedDataSourceCountProvider licensedDataSourceCountProvider;
		private readonly ICurrentLicenseEvaluator licenseEvaluator;
		private readonly ILicenseStore licenseStore;

		public CheckDataSourceLicenseJob(
			IDesignModelSubResourcePropertiesProvider designModelSubResourcePropertiesProvider,
			IPublishedModelSubResourcePropertiesProvider publishedModelSubResourcePropertiesProvider,
			ILicensedDataSourceCountProvider licensedDataSourceCountProvider,
			ICurrentLicenseEvaluator licenseEvaluator,
			ILicenseStore licenseStore
		)
		{
			this.designModelSubResourcePropertiesProvider = designModelSubResourcePropertiesProvider;
			this.publishedModelSubResourcePropertiesProvider = publishedModelSubResourcePropertiesProvider;
			this.licensedDataSourceCountProvider = licensedDataSourceCountProvider;
			this.licenseEvaluator = licenseEvaluator;
			this.licenseStore = licenseStore;
		}

		/// <summary>
		/// Evaluated on each read rather than fixed at construction, so a change in grace state
		/// between reads is reflected.
		/// </summary>
		public override JobErrorBehavior ErrorBehavior => licenseEvaluator.IsInGrace() ? JobErrorBehavior.Continue : JobErrorBehavior.Fail;

		/// <summary>
		/// Stays false on a new job until PerformAction runs with a license that has a limit.
		/// </summary>
		public bool LicensedDataSourceLimitExceeded { get; internal set; }

		protected override void PerformAction(ILogger logger, CancellationToken cancellationToken)
		{
			var allowedConnectionsCount = licenseStore.GetLicense().DataSourcesCount;
			// A null limit ends the action without touching the flag, so IsInError then reports
			// whatever the flag already holds.
			if (allowedConnectionsCount == null)
			{
				return;
			}

			var originalCount = licensedDataSourceCountProvider.GetTotalLicensedDataSourceCount();
			var originalSubresourceCount = licensedDataSourceCountProvider.GetLicensedDataSourceCount(
				publishedModelSubResourcePropertiesProvider.DataSources
			);
			var newSubresourceCount = licensedDataSourceCountProvider.GetLicensedDataSourceCount(
				designModelSubResourcePropertiesProvider.DataSources
			);

			// Swaps the published model's share for the design model's, for example total 10,
			// published 3, design 5 gives 12; with a limit of 11 the flag becomes true, and with a
			// limit of 12 it stays false.
			var newCount = originalCount - originalSubresourceCount + newSubresourceCount;
			LicensedDataSourceLimitExceeded = newCount > allowedConnectionsCount;
			logger.Information("Licensed data source connection count going from {CurrentCount} to {NewCount} of {Limit} total allowed", originalCount, newCount, allowedConnectionsCount);
		}

		protected override bool IsInError => LicensedDataSourceLimitExceeded;
	}
}
