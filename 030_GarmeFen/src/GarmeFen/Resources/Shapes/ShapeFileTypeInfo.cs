#region using statements

using System;

using GarmeFen.Core.Resources;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Security;

#endregion

namespace GarmeFen.Resources.Shapes;

public class ShapeFileTypeInfo : ResourceTypeInfo
{
	public override Version CurrentSchemaVersion => new Version(2, 0);
	public override Version MinimumUpgradableSchemaVersion => new Version(1, 0);

	// Stored XML older than 1.3 has its localizable strings upgraded; the downgrade direction
	// throws NotSupportedException. (The other version registered this with AddUpgradeOperation
	// in a static constructor; this one lists the type's upgrades.)
	public override System.Collections.Generic.IEnumerable<IResourceUpgrade> Upgrades => [
		new BasicResourceUpgrade(new Version(1, 0), new Version(2, 0), (xml, a) => LocalizableStringBackwardsCompatibility.UpgradeLocalizableStrings(xml),
		(xml, a) => throw new NotSupportedException())];

	public override string LocalizedName => ResourceText.TypeName_Shape;
	/// <summary>
	/// Only users with the view-design permission can see this resource type.
	/// </summary>
	public override PermissionRequirements PermissionRequirements =>
		new DesignerOnlyResourceTypePermissionRequirements(ResourceDesignPermissionAction.ViewResourceDesign);
}
