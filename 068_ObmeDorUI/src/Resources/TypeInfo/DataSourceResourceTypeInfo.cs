/*
 * Describes data source resources. A data source is a container for metadata, several blob kinds,
 * sensitive data and nested data sources, and it may itself sit inside another data source. The
 * current schema version is the highest field in DataSourceResourceVersion. Stored resources from
 * 2014.0.80.1 upward can be upgraded with the registered upgraders.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Blobs;
using Pelvazo.Collections;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Resources.Serialization;

namespace ObmeDor.UI.Resources.TypeInfo
{
	public class DataSourceResourceTypeInfo : ModellerSubResourceTypeInfo
	{
		public override string LocalizedName => DataSourceText.DataSource;

		public override bool IsContainer => true;

		public override IEnumerable<Type> AllowedChildrenTypes
		{
			get
			{
				yield return typeof(DataSourceMetadataResource);
				yield return typeof(ExcelBlob);
				yield return typeof(CsvBlob);
				yield return typeof(CompressedBlob);
				yield return typeof(DataSourceResource);
				yield return typeof(XmlBlob);
				yield return typeof(JsonBlob);
				yield return typeof(DataSourceSensitiveData);
				yield return typeof(Blob);
			}
		}

		/// <summary>
		/// DataSourceResource appears both here and in the children list, which lets data sources
		/// nest inside each other.
		/// </summary>
		public override IEnumerable<Type> AllowedContainerTypes => base.AllowedContainerTypes.Append(typeof(DataSourceResource));

		public override Version CurrentSchemaVersion => DataSourceResourceVersions.LatestVersion;

		public override Version MinimumUpgradableSchemaVersion => new Version("2014.0.80.1");

		public override IEnumerable<IResourceUpgrade> Upgrades => DataSourceResourceUpgraderProvider.Upgraders;
	}
}
