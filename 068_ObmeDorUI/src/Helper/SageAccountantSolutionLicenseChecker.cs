/*
 * Gates three accounting packages (Xero, MYOB and MYOB Essentials) on the current license. When
 * the disabling switch is off, or the package is not one of the three, the answer is yes.
 * Otherwise the license's permitted names are mapped to package ids, and the package is allowed if
 * it appears among them or if no name mapped.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Licensing.LicenseProvider;
using Pelvazo.Collections;
using ObmeDor.Core.DataSources;
using ObmeDor.Core.Source;


namespace ObmeDor.UI.Helper
{
	[Autofac.AttributeExtensions.SingleInstance(As = new[] { typeof(IIsLicensedForDataSource) })]
	internal class SageAccountantSolutionLicenseChecker : IIsLicensedForDataSource
	{
		private readonly ILicenseStore _licenseStore;
		private readonly Dictionary<string, string> _permittedSourceToPackageId;

		public SageAccountantSolutionLicenseChecker(ILicenseStore licenseStore)
		{
			_licenseStore = licenseStore;

			_permittedSourceToPackageId = new Dictionary<string, string>
			{
				{ "ModelDataSource.Xero", (string)XeroPackages.DataSource },
				{ "ModelDataSource.MYOB", (string)MYOBPackages.Myob },
				{ "ModelDataSource.MYOBEssentials", (string)MYOBPackages.Essentials },
			};
		}

		public bool IsLicensed(DataSourcePackageId dataSourcePackageId)
		{
			if (!ModellerSwitch.LicensedDataSourceDisabling.Enabled || !_permittedSourceToPackageId.Values.Contains((string)dataSourcePackageId))
			{
				return true;
			}
			var permittedPackages = (_licenseStore.GetLicense()?.PermittedDataSources).EmptyIfNull().Select(p =>
					{
						// The dictionary uses the default comparer, so key lookup is
						// case-sensitive. An unmatched name leaves package null, and the Where
						// below drops it.
						_permittedSourceToPackageId.TryGetValue(p, out var package);
						return package;
					}).Where(p => p != null).ToList()
				;
			// Example: a license permitting only ModelDataSource.Xero allows Xero but blocks MYOB.
			// A license naming none of the three keys blocks nothing.
			return permittedPackages.None() || permittedPackages.Contains((string)dataSourcePackageId);
		}
	}
}
