/*
 * Type metadata for import resources: schema version 3.0 is both the current and the minimum
 * upgradable version, and imports are hidden, not exportable and cannot be pasted.
 */
using System;
using GarmeFen.Core.Resources;
namespace GarmeFen.Resources.ImportExport
{
	public class ImportTypeInfo : ResourceTypeInfo
	{
		public override Version CurrentSchemaVersion => new Version(3, 0);

		public override Version MinimumUpgradableSchemaVersion => new Version(3, 0);

		public override string LocalizedName => ImportResourceText.ImportTypeName;

		public override bool IsVisible => false;

		public override bool IsExportable => false;

		public override bool CanBePasted => false;
	}
}
