/*
 * Holds a static read-only package identifier for each of five supported data sources, each
 * created once when the type is initialized.
 */
using ObmeDor.Core.Source;

namespace ObmeDor.MigrationAssistant
{
	public static class DataSourcePackageIds
	{
		public static readonly DataSourcePackageId DynamicsAx5 = new DataSourcePackageId("Pelvazo.DataSource.DynamicsAx5");

		public static readonly DataSourcePackageId DynamicsAx6 = new DataSourcePackageId("Pelvazo.DataSource.DynamicsAx6");

		public static readonly DataSourcePackageId DynamicsCrm = new DataSourcePackageId("Pelvazo.DataSource.DynamicsCrm");

		public static readonly DataSourcePackageId DynamicsNav = new DataSourcePackageId("Pelvazo.DataSource.DynamicsNav");

		public static readonly DataSourcePackageId MsSqlServer = new DataSourcePackageId("Pelvazo.DataSource.MsSqlServer");
	}
}
