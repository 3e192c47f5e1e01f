/*
 * Works out, for each data source package, whether it is licensed and, if it is not, how many
 * trial days remain. The single-package and all-package entry points both go through LicenseUsage,
 * passing metadata as a delegate: the single lookup fetches it on demand, while the bulk path
 * reuses metadata already loaded with the package list. Two switches choose the rule. When the
 * trial switch is off, every package reports licensed. When it is on, either the licensed feature
 * plus the metadata license level or the legacy permitted-name list decides.
 */
using GarmeFen.Core.Licensing;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Settings;
using GarmeFen.Core.Settings.New;
using GarmeFen.Licensing;
using GarmeFen.Licensing.LicenseProvider;
using ObmeDor.Core;
using ObmeDor.Core.DataSources;
using ObmeDor.Core.Source;
using ObmeDor.UI.Models;
using ObmeDor.UI.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Pelvazo.Async;
using Pelvazo.Collections;
using ObmeDor.UI.DataSourceMetadata;
using IDataSourceLicenseUsageProvider = ObmeDor.Core.DataSources.IDataSourceLicenseUsageProvider;

namespace ObmeDor.UI.Helper
{
	/// <summary>
	/// Registered as one shared instance that is exposed only through
	/// IDataSourceLicenseUsageProvider.
	/// </summary>
	[SingleInstance(As = new[] { typeof(IDataSourceLicenseUsageProvider) })]
	public class DataSourceLicenseUsageProvider : IDataSourceLicenseUsageProvider
	{
		// Total trial length in days, which TrialPeriodDaysRemaining reads through an int cast.
		private readonly UnlicensedDataSourceTrialPeriodDays _UnlicensedDataSourceTrialPeriodDays;
		// Supplies the stored count of unlicensed days for each package.
		private readonly IDataSourceLicenseUsagePersistence _DataSourceLicenseUsagePersistence;
		private readonly ILatestDataSourceMetadataProvider _DataSourceMetadataProvider;
		private readonly ILicenseStore _LicenseStore;
		private readonly ILicensedFeaturesProvider _LicensedFeaturesProvider;


		public DataSourceLicenseUsageProvider(
			UnlicensedDataSourceTrialPeriodDays unlicensedDataSourceTrialPeriodDays,
			IDataSourceLicenseUsagePersistence dataSourceLicenseUsagePersistence,
			ILatestDataSourceMetadataProvider dataSourceMetadataProvider,
			ILicenseStore licenseStore,
			ILicensedFeaturesProvider licensedFeaturesProvider)
		{
			_UnlicensedDataSourceTrialPeriodDays = unlicensedDataSourceTrialPeriodDays;
			_DataSourceLicenseUsagePersistence = dataSourceLicenseUsagePersistence;
			_DataSourceMetadataProvider = dataSourceMetadataProvider;
			_LicenseStore = licenseStore;
			_LicensedFeaturesProvider = licensedFeaturesProvider;
		}

		public async Task<DataSourceLicenseUsage> GetLicenseUsage(DataSourcePackageId dataSourcePackageId, CancellationToken cancellationToken)
		{
			return await LicenseUsage(
				dataSourcePackageId,
				ct => _DataSourceMetadataProvider.GetMetadataAsync(dataSourcePackageId, ct), 
				cancellationToken
			).ConfigureAwait(false);
		}
		// Loads every package together with its metadata in one call, then computes usage for each
		// package without fetching metadata again.
		public async Task<IDictionary<DataSourcePackageId, DataSourceLicenseUsage>> GetAllLicenseUsageAsync(CancellationToken cancellationToken)
		{
			var packagesWithMetadata = await _DataSourceMetadataProvider.GetPackagesWithMetadataAsync(cancellationToken).ConfigureAwait(false);
			return await packagesWithMetadata.SelectAsync(async (p, ct) =>
			{
				var key = p.Name.Id;
				var usage = await LicenseUsage(
					p.Name.Id,
					_ => Task.FromResult(p.Metadata),
					ct
				).ConfigureAwait(false);
				// The tuple's first element is the package id and becomes the dictionary key.
				return (key, usage);
			}).ToDictionaryAsync(p => p.Item1, p => p.usage, cancellationToken).ConfigureAwait(false);
		}

		// Licensed results always carry zero trial days, and the trial count is computed only for
		// unlicensed packages.
		private async ValueTask<DataSourceLicenseUsage> LicenseUsage(DataSourcePackageId dataSourcePackageId, Func<CancellationToken, Task<Pelvazo.DataSource.Api.Metadata.Model.IDataSourceMetadataModel>> metadataProvider, CancellationToken cancellationToken)
		{
			// With the trial switch off, nothing is treated as unlicensed, so the metadata
			// delegate is never called.
			if (!ModellerCoreSwitch.UnlicensedDataSourceDisablingWithTrialPeriod.Enabled)
			{
				return new DataSourceLicenseUsage(IsLicensed: true, TrialPeriodDaysRemaining: 0);
			}
			var isLicensed = await IsLicensed(dataSourcePackageId, metadataProvider, cancellationToken).ConfigureAwait(false);
			return isLicensed
				? new DataSourceLicenseUsage(IsLicensed: true, TrialPeriodDaysRemaining: 0)
				: new DataSourceLicenseUsage(IsLicensed: false, TrialPeriodDaysRemaining: TrialPeriodDaysRemaining(dataSourcePackageId));
		}

		private async ValueTask<bool> IsLicensed(DataSourcePackageId dataSourcePackageId, Func<CancellationToken, Task<Pelvazo.DataSource.Api.Metadata.Model.IDataSourceMetadataModel>> metadataProvider, CancellationToken cancellationToken)
		{
			if (ModellerSwitch.SimplerDataSourceLicensing.Enabled)
			{
				// The feature check runs before the metadata delegate, so holding the feature
				// skips the metadata fetch entirely.
				if (_LicensedFeaturesProvider.IsLicensed("Feature.AdvancedDataSources"))
					return true;
				var metadata = await metadataProvider(cancellationToken).ConfigureAwait(false);
				// Without the feature, the license level alone decides.
				return NoLicenseNeeded(dataSourcePackageId, metadata.LicenseLevel);
			}
			else
			{
				var metadata = await metadataProvider(cancellationToken).ConfigureAwait(false);
				return LegacyIsLicensed(metadata);
			}
		}

		// Free and Standard packages need no extra license, and Advanced ones do. Any other level
		// throws ArgumentOutOfRangeException, naming the package in the message.
		private static bool NoLicenseNeeded(DataSourcePackageId dataSourcePackageId, Pelvazo.DataSource.Api.Metadata.Model.LicenseLevel licenseLevel)
		{
			return licenseLevel switch
			{
				Pelvazo.DataSource.Api.Metadata.Model.LicenseLevel.Free => true,
				Pelvazo.DataSource.Api.Metadata.Model.LicenseLevel.Standard => true,
				Pelvazo.DataSource.Api.Metadata.Model.LicenseLevel.Advanced => false,
				_ => throw new ArgumentOutOfRangeException(nameof(licenseLevel), licenseLevel, $"Unexpected LicenseLevel {licenseLevel} for data source {dataSourcePackageId}."),
			};
		}
		// Legacy rule: the metadata's own license object checks itself against the permitted names
		// taken from the current license.
		private bool LegacyIsLicensed(Pelvazo.DataSource.Api.Metadata.Model.IDataSourceMetadataModel dataSourceMetadata)
		{
			var dataSourceLicense = dataSourceMetadata.License;
			var permittedDataSources = PermittedDataSources();
			var isLicensed = dataSourceLicense.IsLicensed(permittedDataSources);
			return isLicensed;
		}

		private HashSet<string> PermittedDataSources()
		{
			var pelvazoLicense = _LicenseStore.GetLicense();
			// Built with OrdinalIgnoreCase, so permitted names match whatever their case.
			return pelvazoLicense.PermittedDataSources!.EmptyIfNull().ToHashSet(StringComparer.OrdinalIgnoreCase);
		}
		private int TrialPeriodDaysRemaining(DataSourcePackageId dataSourcePackageId)
		{
			var dataSourceLicenseStatistics = _DataSourceLicenseUsagePersistence.LoadUsage(dataSourcePackageId);
			// A package with no stored statistics counts as having used zero days.
			var unlicensedDays = (dataSourceLicenseStatistics?.UnlicensedDays) ?? 0;
			var unlicensedDaysRemaining = ((int)_UnlicensedDataSourceTrialPeriodDays) - unlicensedDays;
			// Clamped at zero. For example, a 14-day trial with 20 recorded unlicensed days gives
			// 14 - 20 = -6, which is reported as 0.
			return Math.Max(unlicensedDaysRemaining, 0);
		}
	}
}
