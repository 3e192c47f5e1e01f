/*
 * Adds SelectedResources to IPreparedResourceSet; IResourceExportFileCreator takes this type.
 */
using System.Collections.Generic;

namespace GarmeFen.Core.Resources
{
	public interface IPreparedExportResourceSet : IPreparedResourceSet
	{
		IEnumerable<Resource> SelectedResources { get; }
	}
}
