using System.Collections.Generic;

namespace Pelvazo.Web.Core.Controls.TreeViews
{
    /// <summary>
    /// One node of a tree view as the client draws it: its id (used to fetch its children), text,
    /// tooltip, icon and CSS class, the script run when it is clicked, and whether its children are
    /// already loaded.
    /// </summary>
    public class TreeViewNode
    {
        public string NodeId { get; set; }
        public string Text { get; set; }
        public string ToolTip { get; set; }
        public string CssClass { get; set; }
        public string ClientClickScript { get; set; }
        public ContentPath ImageContentPath { get; set; }

        /// <summary>True when the node's children are loaded (or it has none), so the client asks for none.</summary>
        public bool Populated { get; set; }

        public TreeViewNodeExtendedProperties ExtendedProperties { get; } = new();

        /// <summary>The children loaded with the node when a fetch populates more than one level (else empty).</summary>
        public List<TreeViewNode> _children = new();
    }

    /// <summary>
    /// How the client treats a node beyond drawing it.
    /// </summary>
    public class TreeViewNodeExtendedProperties
    {
        /// <summary>The client expands the node as soon as it is shown.</summary>
        public bool AutoExpand { get; set; }
    }

    /// <summary>
    /// What a tree view search looks for: a pattern matched against the nodes' captions.
    /// </summary>
    public class SearchContext
    {
        public static readonly SearchContext Empty = new(null);

        public SearchContext(string searchExpression)
        {
            SearchExpression = searchExpression;
        }

        public string SearchExpression { get; }

        public bool IsEmpty => string.IsNullOrEmpty(SearchExpression);
    }
}
