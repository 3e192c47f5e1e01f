/*
 * One step converting a resource's XML between FromVersion and ToVersion, naming prerequisite and
 * newly introduced version-specific resources. Upgrade can reach other resources through an
 * IResourceXmlProvider, while Downgrade targets an ExportVersion; both log through
 * IUpgradeMessageLogger and return a ResourceUpgradeResult.
 */
using System.Collections.Generic;
using System.Xml.Linq;

using GarmeFen.Core.Persistence;

namespace GarmeFen.Core.Resources
{
	public interface IResourceUpgrade
	{
		System.Version FromVersion { get; }
		System.Version ToVersion { get; }

		IEnumerable<VersionSpecificResource> Prerequisites { get; }
		IEnumerable<VersionSpecificResource> NewResources { get; }

		ResourceUpgradeResult Upgrade(XElement resourceXml, IUpgradeMessageLogger logger, IResourceXmlProvider resourceXmlProvider);
		ResourceUpgradeResult Downgrade(XElement resourceXml, ExportVersion exportVersion, IUpgradeMessageLogger logger);
	}
}
