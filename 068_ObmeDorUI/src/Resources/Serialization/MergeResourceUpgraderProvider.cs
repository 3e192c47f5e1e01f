/*
 * Lists the resource upgrades for merge resources, which is an empty sequence, so there are no
 * upgrade steps.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Resources.Serialization
{
	class MergeResourceUpgraderProvider
	{
		public static IEnumerable<ResourceUpgrade> Upgraders { get; } = Enumerable.Empty<ResourceUpgrade>();
	}
}
