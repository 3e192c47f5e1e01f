/*
 * Describes the solution resource type: its schema versions, the upgrade steps it offers, and how
 * its content is downgraded for export. DowngradeContent rewrites the ModelContent and
 * AnalyticsContent elements in place. Each holds a Base64-encoded, serialized resource set, which
 * is decoded, rebuilt and re-serialized for the requested export version.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using GarmeFen.Core;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.ImportExport;
using Pelvazo.DependencyInjection;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Resources.Serialization;
using ObmeDor.UI.Resources.Serialization.Upgraders.SolutionResource;
using Pelvazo.Text.Xml;

namespace ObmeDor.UI.Resources.TypeInfo
{
	public class SolutionResourceTypeInfo : ResourceTypeInfo
	{
		public override Version CurrentSchemaVersion
		{
			// Version(2019, 3) has no build part, so it ranks below 2019.3.0 when compared.
			get { return new Version(2019, 3); }
		}

		public override Version MinimumUpgradableSchemaVersion
		{
			get { return new Version(2015, 0, 0); }
		}

		public override string LocalizedName
		{
			get { return SolutionText.Solution; }
		}

		public override PermissionRequirements PermissionRequirements
		{
			get { return new DataModelingPermissionRequirements(); }
		}

		public override IEnumerable<IResourceUpgrade> Upgrades
		{
			get
			{
				// Yielded lazily, so each enumeration creates new upgrader instances.
				yield return new FromV2015P0R0SolutionResourceUpgrader();
				yield return new FromV2015P0R1SolutionResourceLicenseKeyUpgrader();
				yield return new FromV2015P0R02SolutionResourcePublisherUpgrader();
				// This step spans 2015.0.3 to 2016.0.0 and upgrades by rewriting the localizable
				// strings in the resource XML.
				yield return new BasicResourceUpgrade(new Version(2015, 0, 3), new Version(2016, 0, 0),
					(xml, _) => LocalizableStringBackwardsCompatibility.UpgradeLocalizableStrings(xml),
					(_, __) => { throw new NotImplementedException(); }
				);
				yield return new FromV2016P0R0DataSourceSummaryUpgrader();
				yield return new FromV2017P1DataSourceSummaryUpgrader();
				yield return new FromV2019P2SolutionResourcePublisherUpgrader();
				yield return new FromV2019P3SolutionContentUpgrader();
			}
		}

		public override void DowngradeContent(XElement resourceXml, ExportVersion exportVersion)
		{
			// The two elements are handled independently; DowngradeInner returns at once for a
			// null element, so one that comes back null does not affect the other.
			DowngradeInner(resourceXml.GetElement("ModelContent"), exportVersion);
			DowngradeInner(resourceXml.GetElement("AnalyticsContent"), exportVersion);
		}

		private static void DowngradeInner(XElement contentElement, ExportVersion exportVersion)
		{
			if (contentElement == null)
			{
				return;
			}

			// Both services are resolved from the global container on every call rather than
			// passed in.
			var disconnectedResourceSetFactory = GlobalScope.GlobalContainer.Resolve<IDisconnectedResourceSetFactory>();
			var zippedXmlDisconnectedResourceSetSerializer =
				GlobalScope.GlobalContainer.Resolve<IZippedXmlDisconnectedResourceSetSerializer>();

			var disconnectedResourceSet =
				disconnectedResourceSetFactory.Create(Convert.FromBase64String(contentElement.Value));
			// The element's text is replaced in place; if the text is not valid Base64,
			// FromBase64String throws before anything is written.
			contentElement.Value =
				Convert.ToBase64String(zippedXmlDisconnectedResourceSetSerializer.Serialize(disconnectedResourceSet,
					exportVersion));
		}
	}
}
