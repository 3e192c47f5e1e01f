/*
 * Import view state that exposes cube mapping and references providers.
 */
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Imports;
using GarmeFen.Resources.DataSources;

namespace GarmeFen.Portal.ViewStates
{
	public interface IImportViewState
	{
		ICubeMappingProvider CubeMappingProvider { get; }
		IReferencesProvider ReferencesProvider { get; }
	}
}
