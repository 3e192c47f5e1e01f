/*
 * Detects columns whose display name ends in "id", ignoring case.
 */
using System;
using ObmeDor.Core.Relational;


namespace ObmeDor.Core.Analytics.AnalyticsPopulation
{
	public static class ColumnNameChecker
	{
		private const string Identifier = "id";

		public static bool HasIdentifierSuffix(IColumn column)
		{
			// Any such name matches, "Paid" as well as "CustomerID".
			return column.Name.Display.Value.EndsWith(Identifier, StringComparison.OrdinalIgnoreCase);
		}
	}
}
