using ObmeDor.Core.Source;

namespace ObmeDor.UI.Helper
{
	/// <summary>
	/// The Xero connector's package id (the id the data-source upgraders name).
	/// </summary>
	public static class XeroPackages
	{
		public static readonly DataSourcePackageId DataSource = new DataSourcePackageId("Pelvazo.DataSource.Xero");
	}
}
