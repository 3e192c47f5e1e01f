using Pelvazo.Web.Core.Controls.TreeViews;

namespace GarmeFen.Portal.Controls.TreeViews.ResourceExplorers
{
    /// <summary>
    /// A node of the template explorer's tree (<see cref="TemplatesResourceHelper.GetAllNodes"/>): a template or
    /// one of its folders, with its children already loaded.
    /// </summary>
    public class TemplateExplorerResourceTreeNode : ResourceTreeNode
    {
    }
}
