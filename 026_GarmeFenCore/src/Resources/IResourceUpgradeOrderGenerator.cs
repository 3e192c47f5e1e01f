/*
 * Yields ResourceVersionAction steps for upgrade, taking no version input.
 */
using System.Collections.Generic;

namespace GarmeFen.Core.Resources
{
	public interface IResourceUpgradeOrderGenerator
	{
		IEnumerable<ResourceVersionAction> Generate();
	}
}
