/*
 * Yields ResourceVersionAction steps for a given ExportVersion, the counterpart of
 * IResourceUpgradeOrderGenerator.Generate.
 */
using System.Collections.Generic;
using GarmeFen.Core.Persistence;

namespace GarmeFen.Core.Resources
{
	public interface IResourceDowngradeOrderGenerator
	{
		IEnumerable<ResourceVersionAction> Generate(ExportVersion schemaVersions);
	}
}
