/*
 * Defines a tree view whose client script descriptor is a new descriptor, built on each read,
 * under this class's full type name and its script control id.
 */
using GarmeFen.Portal.Controls.TreeViews;

namespace GarmeFen.Portal.Controls.TreeViews.ResourceExplorers {
    public class ResourceTreeView : TreeView {
        #region Properties

        protected override ExtractableScriptControlDescriptor ScriptControlDescriptor => new ExtractableScriptControlDescriptor(typeof(ResourceTreeView).FullName, ScriptControlId);

        #endregion
    }
}
