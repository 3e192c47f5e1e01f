/*
 * Decides whether a data source package is licensed by checking its license metadata against the
 * data source names the current license permits. IsLicensedAsync fetches the latest metadata for a
 * package and passes its license to IsLicensed. IsLicensed asks that license object to judge
 * itself against the permitted set. The set is built once, on first use, and then reused.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Licensing.LicenseProvider;
using Pelvazo.Collections;
using ObmeDor.Core.Source;
using ObmeDor.UI.DataSourceMetadata;
using Pelvazo.DataSource.Api.Metadata.Model;
using System.Linq;

namespace ObmeDor.UI.Helper
{
	public class DataSourceLicenseStore: IDataSourceLicenseStore
	{
		private readonly Lazy<HashSet<string>> _permittedDataSources;
		private readonly ILatestDataSourceMetadataProvider _dataSourceMetadataProvider;
		private readonly ILicenseStore _licenseStore;

		public DataSourceLicenseStore(ILatestDataSourceMetadataProvider dataSourceMetadataProvider, ILicenseStore licenseStore)
		{
			_dataSourceMetadataProvider = dataSourceMetadataProvider;
			_licenseStore = licenseStore;
			// The license is read on the first IsLicensed call, not at construction, and Lazy
			// caches the result. A license change after that point is not seen by this instance.
			_permittedDataSources = new Lazy<HashSet<string>>(BuildPermittedDataSources);
		}

		public async Task<bool> IsLicensedAsync(DataSourcePackageId dataSourcePackageId)
		{
			var metadata = await _dataSourceMetadataProvider.GetMetadataAsync(dataSourcePackageId, CancellationToken.None).ConfigureAwait(false);
			return IsLicensed(metadata.License);
		}

		public bool IsLicensed(IDataSourceLicense license)
		{
			return license.IsLicensed(_permittedDataSources.Value);
		}

		/// <summary>
		/// Names match ignoring case, so a license listing a name with different capitalization
		/// still counts.
		/// </summary>
		private HashSet<string> BuildPermittedDataSources() =>
			(_licenseStore.GetLicense()?.PermittedDataSources).EmptyIfNull().ToHashSet(StringComparer.OrdinalIgnoreCase);

	}
}
