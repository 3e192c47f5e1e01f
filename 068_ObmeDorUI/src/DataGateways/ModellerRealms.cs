/*
 * Builds and recognizes realm strings of the form DataSource.{guid}. A string is recognized only
 * if it has exactly two dot-separated parts and the second part parses as a GUID.
 */
using System;

namespace ObmeDor.UI.DataGateways {
	public static class ModellerRealms {
		public static bool IsDataSourceRealm(string realm) {
			var realmComponents = realm.Split('.');
			return realmComponents.Length == 2 &&
			       realmComponents[0] == "DataSource" &&
			       Guid.TryParse(realmComponents[1], out _);
		}

		public static string DataSourceRealm(Guid dataSourceRealmId) =>
			$"DataSource.{dataSourceRealmId}";
	}
}
