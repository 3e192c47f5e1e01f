/*
 * Holds the SQL fragments and output column names that define the org hierarchies pipeline.
 */
using Pelvazo.DataSource.DynamicsAx.Api.VirtualTables;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.OrgHierarchies
{
	public static class DynamicsAxOrgHierarchiesPipeline
	{
		/// <summary>
		/// Yields 1 when the current UTC time is between VALIDFROM and VALIDTO, both ends
		/// inclusive, and 0 otherwise.
		/// </summary>
		public const string IsCurrentExpression = "CASE"											+
												  "\r\n"	+ "    WHEN VALIDTO >= GETUTCDATE() AND VALIDFROM <= GETUTCDATE()"	+
												  "\r\n"	+ "    THEN CAST(1 AS BIT) "													+
												  "\r\n"	+ "    ELSE CAST(0 AS BIT)"													+
												  "\r\n"	+ "END";

		/// <summary>
		/// Uses the operating unit number as the key and falls back to the data area when that
		/// number is NULL.
		/// </summary>
		public static string KeyExpression => $"COALESCE([{DynamicsAxOrgHierarchiesTable.Columns.OperatingUnitNumber}], [{DynamicsAxOrgHierarchiesTable.Columns.DataArea}])";

		public static class Columns
		{
			public const string IsCurrent = "IsCurrent";
			public const string Key       = "Key";
			public const string ParentKey = "Organization";
		}
	}
}
