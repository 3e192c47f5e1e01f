using ObmeDor.Core.Source;

namespace ObmeDor.UI.Helper
{
	/// <summary>
	/// The MYOB connectors' package ids (the ids the data-source upgraders name).
	/// </summary>
	public static class MYOBPackages
	{
		public static readonly DataSourcePackageId Myob = new DataSourcePackageId("Pelvazo.DataSource.MYOB");

		public static readonly DataSourcePackageId Essentials = new DataSourcePackageId("Pelvazo.DataSource.MYOBEssentials");
	}
}
