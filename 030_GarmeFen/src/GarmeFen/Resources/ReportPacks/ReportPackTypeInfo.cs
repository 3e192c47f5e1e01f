/*
 * Describes the report pack resource type: its schema versions, display name and the permissions
 * needed to create and open it.
 */
using System.Xml.Linq;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;

namespace GarmeFen.Resources.ReportPacks
{
	public class ReportPackTypeInfo : ResourceTypeInfo
	{
		public override System.Version CurrentSchemaVersion
		{
			// Stored report packs with schema 8.0 up to 9.0 can be upgraded, and older ones
			// cannot.
			get { return new System.Version(9, 0); }
		}

		public override System.Version MinimumUpgradableSchemaVersion
		{
			get { return new System.Version(8, 0); }
		}

		public override string LocalizedName
		{
			get { return ResourceText.TypeName_ReportPack; }
		}

		public override PermissionRequirements PermissionRequirements
		{
			// Combines the Create design permission for this resource type with the report pack
			// rules for opening and licensing.
			get { return new CompositePermissionRequirements(
						new ResourceTypePermissionRequirements(ResourceDesignPermissionAction.Create),
						new ReportPackPermissionRequirements());
			}
		}

		/// <summary>
		/// Rewrites the localizable strings in the stored XML into their current form.
		/// </summary>
		static void UpgradeInternalTodoAddedInSchemaVersion3(XElement xml, IUpgradeMessageLogger logger)
		{
			LocalizableStringBackwardsCompatibility.UpgradeLocalizableStrings(xml);
		}
	}
}
