/*
 * Runs a resource's XML through a chain of upgrade steps grouped by the version each starts from,
 * feeding each step's output XML into the next and collecting every new resource the steps report.
 */
using System;
using System.Linq;

using System.Xml.Linq;

using GarmeFen.Core.Persistence;
using Pelvazo.Collections;

namespace GarmeFen.Core.Resources
{
	public class CompositeResourceUpgrader : ICompositeResourceUpgrader
	{
		private readonly ILookup<Version, ResourceUpgrade> _upgraders;

		public CompositeResourceUpgrader(System.Collections.Generic.IEnumerable<ResourceUpgrade> upgraders, Version latestVersion)
		{
			_upgraders = upgraders.ToLookup(u => u.FromVersion);

			// Construction fails if any step starts at the latest version.
			if(_upgraders.Contains(latestVersion))
				throw new InvalidOperationException("Why is there an upgrader FROM the latest version?");
		}
		
		public ResourceUpgradeResult Upgrade(XElement resourceXml, Version startingVersion, Version toVersion,
				IUpgradeMessageLogger logger, IResourceXmlProvider resourceXmlProvider)
		{
			if(null == startingVersion)
				throw new ArgumentNullException("startingVersion");

			// Steps run in ascending FromVersion order over the half-open range from
			// startingVersion up to but not including toVersion. For example, with steps from 1.0,
			// 1.1 and 2.0, upgrading 1.1 to 2.0 runs only the 1.1 steps. If none match, the input
			// XML comes back with no new resources.
			return _upgraders
					.OrderBy(u => u.Key)
					.Where(u => u.Key >= startingVersion && u.Key < toVersion)
					.Flatten()
					.Aggregate(new ResourceUpgradeResult(resourceXml), (previousUpgradeResult, upgrader) =>
							AggregateUpgradeResult(previousUpgradeResult, upgrader.Upgrade(previousUpgradeResult.UpgradedXml, logger, resourceXmlProvider)));
		}

		/// <summary>
		/// Keeps only the newest XML but appends new resources, so earlier steps' resources come
		/// first.
		/// </summary>
		private static ResourceUpgradeResult AggregateUpgradeResult(ResourceUpgradeResult previousResourceUpgradeResult, ResourceUpgradeResult newResourceUpgradeResult)
		{
			return new ResourceUpgradeResult(newResourceUpgradeResult.UpgradedXml,
					previousResourceUpgradeResult.NewResources.Concat(newResourceUpgradeResult.NewResources));
		}
	}
}
