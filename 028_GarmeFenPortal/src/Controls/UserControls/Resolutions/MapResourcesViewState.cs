/*
 * A view state that fixes its key and references provider at construction. Its referenced-resource
 * tree roots stay settable, so callers can assign the tree after the object exists.
 */
using System.Collections.Generic;
using GarmeFen.Portal.Controls.UserControls.ResourceControls;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Imports;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls.UserControls.Resolutions
{
    public class MapResourcesViewState : IViewState, IMapResourcesContext
    {
        public ViewStateKey ViewStateKey { get; }
        public IReferencesProvider ReferencesProvider { get; private set; }
        public IEnumerable<ReferencedResourceTreeNode> ReferencedResourceTreeRootNodes { get; set; }

        public MapResourcesViewState(ViewStateKey viewStateKey, IReferencesProvider referencesProvider)
        {
            ViewStateKey = viewStateKey;
            ReferencesProvider = referencesProvider;
        }
    }
}
