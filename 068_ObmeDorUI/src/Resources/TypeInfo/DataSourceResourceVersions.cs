/*
 * Computes the current data source schema version once, at type initialization, as the maximum of
 * every public static field of DataSourceResourceVersion read by reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ObmeDor.UI.Resources.TypeInfo
{
	public static class DataSourceResourceVersions
	{
		public static Version LatestVersion { get; } = GetVersions().Max();

		private static IEnumerable<Version> GetVersions() =>
			typeof(DataSourceResourceVersion)
				.GetFields(BindingFlags.Static | BindingFlags.Public)
				.Select(field => (Version) field.GetValue(null));
	}
}
