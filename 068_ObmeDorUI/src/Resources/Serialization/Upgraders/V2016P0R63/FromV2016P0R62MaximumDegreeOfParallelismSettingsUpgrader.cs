/*
 * Adds a parallelism setting with value 1 to serialized data sources of known types during the
 * V2016P0R62 to V2016P0R63 step. CanUpgrade accepts only the SDataSource serialization class.
 * Upgrade then reads TypeProperties.AssemblyQualifiedName, looks up that type's setting key and
 * appends a Key/Value object to Settings.$values. Downgrade throws NotImplementedException.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using ObmeDor.Core;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R63
{
	/// <summary>
	///   The degree of max parallelism has been moved from the data source to
	///   the module
	/// </summary>
	public class FromV2016P0R62MaximumDegreeOfParallelismSettingsUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
	{
		/// <summary>
		/// Maps assembly-qualified data source type names to the setting key they use. The three
		/// DynamicsAx types use MsSqlMaxDegreeOfParallelism, and the other five use
		/// MaxDegreeOfParallelism.
		/// </summary>
		private readonly IDictionary<string, string> _dataSourcePropertyMapping = new Dictionary<string, string>
		{
			// MsSqlServer
			{ "ObmeDor.DataSource.MsSqlServer.MsSqlServerDataSource, ObmeDor.DataSource.MsSqlServer", "MaxDegreeOfParallelism" },

			// DynamicsNav
			{ "ObmeDor.DataSource.DynamicsNav.DynamicsNavDataSource, ObmeDor.DataSource.DynamicsNav", "MaxDegreeOfParallelism" },

			// SageX3
			{ "ObmeDor.DataSource.SageX3.SageX3DataSource, ObmeDor.DataSource.SageX3", "MaxDegreeOfParallelism" },

			// Sage300
			{ "ObmeDor.DataSource.Sage300.Sage300DataSource, ObmeDor.DataSource.Sage300", "MaxDegreeOfParallelism" },

			// DynamicsAx5
			{ "ObmeDor.DataSource.DynamicsAx5.DynamicsAx5DataSource, ObmeDor.DataSource.DynamicsAx5", "MsSqlMaxDegreeOfParallelism" },

			// DynamicsAx6
			{ "ObmeDor.DataSource.DynamicsAx6.DynamicsAx6DataSource, ObmeDor.DataSource.DynamicsAx6", "MsSqlMaxDegreeOfParallelism" },

			// DynamicsAx7
			{ "ObmeDor.DataSource.DynamicsAx7.DynamicsAx7DataSource, ObmeDor.DataSource.DynamicsAx7", "MsSqlMaxDegreeOfParallelism" },

			// AzureSql
			{ "ObmeDor.DataSource.AzureSql.AzureSqlDataSource, ObmeDor.DataSource.AzureSql", "MaxDegreeOfParallelism" },
		};

		public Version FromVersion => LegacyModellerVersion.V2016P0R62;

		public Version ToVersion => LegacyModellerVersion.V2016P0R63;

		public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
		{
			var typeName = json.ValueAs<JsonObject>("TypeProperties").ValueAs<string>("AssemblyQualifiedName");
			// Types not in the map return here, so their Settings array is left unchanged.
			if (!_dataSourcePropertyMapping.ContainsKey(typeName))
			{
				return;
			}

			// Example: a DynamicsAx6 source gains an entry with Key MsSqlMaxDegreeOfParallelism
			// and Value 1.
			var key = _dataSourcePropertyMapping[typeName];
			var settings = json.ValueAs<JsonObject>("Settings").ValueAs<JsonArray>("$values");
			// The entry is appended without looking for an existing one with the same key, so
			// upgrading the same object twice adds it twice.
			settings.Add(new JsonObject { { "Key", key }, { "Value", 1 } });
		}

		public bool CanUpgrade(string qualifiedClassName) => qualifiedClassName == "ObmeDor.SerializationModel.SDataSource, ObmeDor.SerializationModel";

		public void Downgrade(JsonObject json, IUpgradeMessageLogger logger) => throw new NotImplementedException();
	}
}
