/*
 * Produces an export IFile from resources given as a prepared export set, as ids, or as a list of
 * root Resource objects. Each overload also takes whether to include supporting resources and a
 * target ExportVersion; CreateSystemExport is a separate entry for prepared sets.
 */
using System.Collections.Generic;

namespace GarmeFen.Core.Resources
{
	public interface IResourceExportFileCreator
	{
		IFile Create(IPreparedExportResourceSet resourceSet, bool includeSupporting, ExportVersion exportVersion);
		IFile CreateSystemExport(IPreparedExportResourceSet resourceSet, bool includeSupporting, ExportVersion exportVersion);
		IFile Create(IEnumerable<System.Guid> resourceIds, bool includeSupporting, ExportVersion exportVersion);
		IFile Create(IReadOnlyList<Resource> rootResources, bool includeSupporting, ExportVersion exportVersion);
	}
}
