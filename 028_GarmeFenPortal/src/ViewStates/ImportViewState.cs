/*
 * View state for an import that carries the cube-mapping and references providers supplied at
 * construction, plus a settable collection of referenced-resource tree roots.
 */
using System.Collections.Generic;
using GarmeFen.Portal.Controls.UserControls.ResourceControls;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Imports;
using GarmeFen.Resources.DataSources;
using GarmeFen.Resources.ImportExport;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.ViewStates
{
    public class ImportViewState : ResourceViewState<Import>, IImportViewState, IMapResourcesContext
    {
        public ImportViewState(Import resource, ViewStateKey viewStateKey, ICubeMappingProvider cubeMappingProvider, IReferencesProvider referencesProvider): base(resource, viewStateKey)
        {
            CubeMappingProvider = cubeMappingProvider;
            ReferencesProvider = referencesProvider;
        }

        public ICubeMappingProvider CubeMappingProvider { get; }
        public IReferencesProvider ReferencesProvider { get; }
        /// <summary>
        /// The constructor does not set this, so it stays null until assigned.
        /// </summary>
        public IEnumerable<ReferencedResourceTreeNode> ReferencedResourceTreeRootNodes { get; set; }
    }
}
