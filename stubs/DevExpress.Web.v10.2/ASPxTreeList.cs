// Stand-in for DevExpress's ASPxTreeList v10.2 (commercial, not served), written from the portal's
// scorecard uses: an unbound tree of nodes (AppendNode with a key and named values) rendered as a
// plain HTML table, one row per visible node indented by its level, one cell per visible column:
// the column's DataCellTemplate (its data item a TreeListTemplateDataItem, read with
// Page.GetDataItem()) or the node's value for FieldName. Each cell's container is data-bound once
// its row stands in the tree, so the template's DataBinding handlers run once a row with its node.
// The +/- link of a node posts back and raises NodeExpanded or NodeCollapsed.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DevExpress.Web.ASPxTreeList
{
    [ParseChildren(true), PersistChildren(false)]
    public class ASPxTreeList : WebControl, IPostBackEventHandler, INamingContainer
    {
        public ASPxTreeList() : base(HtmlTextWriterTag.Table)
        {
            RootNode = new TreeListNode(null, null, -1);
        }

        /// <summary>
        /// Here this is only written out as a data-client-name attribute, whereas the real tree
        /// list creates a client-side object under this name for page script to use.
        /// </summary>
        public string ClientInstanceName { get; set; }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public TreeListColumnCollection Columns { get; } = new TreeListColumnCollection();

        public TreeListClientSideEvents ClientSideEvents { get; } = new TreeListClientSideEvents();
        /// <summary>
        /// This stub draws none of these images: expand and collapse show as a text + or − link
        /// rather than ExpandedButton and CollapsedButton.
        /// </summary>
        public TreeListImages Images { get; } = new TreeListImages();

        /// <summary>The invisible root; its children are the top-level nodes.</summary>
        public TreeListNode RootNode { get; }

        /// <summary>Every node of the tree, depth first.</summary>
        public IList<TreeListNode> Nodes => RootNode.Descendants().ToList();

        public event TreeListNodeEventHandler NodeExpanded;
        public event TreeListNodeEventHandler NodeCollapsed;

        public void ClearNodes()
        {
            RootNode.ChildNodes.Clear();
            ChildControlsCreated = false;
        }

        public TreeListNode AppendNode(object keyObject, TreeListNode parentNode)
        {
            var parent = parentNode ?? RootNode;
            var node = new TreeListNode(Convert.ToString(keyObject), parent, parent.Level + 1);
            parent.ChildNodes.Add(node);
            ChildControlsCreated = false;
            return node;
        }

        public override void DataBind()
        {
            ChildControlsCreated = false;
            EnsureChildControls();
            base.DataBind();
        }

        private IEnumerable<TreeListColumn> VisibleColumns => Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex);

        private IEnumerable<TreeListNode> VisibleNodes(TreeListNode parent)
        {
            foreach (var node in parent.ChildNodes)
            {
                yield return node;
                if (node.Expanded)
                    foreach (var n in VisibleNodes(node))
                        yield return n;
            }
        }

        protected override void CreateChildControls()
        {
            Controls.Clear();
            foreach (var node in VisibleNodes(RootNode))
            {
                var row = new TableRow();
                foreach (var column in VisibleColumns)
                {
                    var container = new TreeListDataCellTemplateContainer(new TreeListTemplateDataItem(node));
                    if (column.DataCellTemplate != null)
                        column.DataCellTemplate.InstantiateIn(container);
                    else if (column is TreeListDataColumn data && data.FieldName != null)
                        container.Controls.Add(new LiteralControl(HttpUtilityEncode(Convert.ToString(node[data.FieldName]))));
                    var cell = new TableCell();
                    cell.Controls.Add(container);
                    if (!column.Width.IsEmpty)
                        cell.Width = column.Width;
                    row.Cells.Add(cell);
                }
                if (row.Cells.Count > 0)
                {
                    row.Cells[0].Style["padding-left"] = (node.Level * 16) + "px";
                    if (node.HasChildren)
                        row.Cells[0].Controls.AddAt(0, new LiteralControl("<a href=\"" + (Page == null ? "#" : Page.ClientScript.GetPostBackClientHyperlink(this, "toggle:" + node.Key)) + "\">" + (node.Expanded ? "&#8722;" : "+") + "</a> "));
                }
                Controls.Add(row);
                foreach (var container in row.Cells.Cast<TableCell>().SelectMany(c => c.Controls.OfType<TreeListDataCellTemplateContainer>()))
                    container.DataBind();
            }
        }

        private static string HttpUtilityEncode(string s) => System.Web.HttpUtility.HtmlEncode(s);

        /// <summary>"toggle:key" expands or collapses that node.</summary>
        public void RaisePostBackEvent(string eventArgument)
        {
            if (!eventArgument.StartsWith("toggle:", StringComparison.Ordinal))
                return;
            // Nodes in this stub walks the whole tree, so a key at any depth is found, whereas the
            // real ASPxTreeList's Nodes holds only the top-level nodes.
            var node = Nodes.FirstOrDefault(n => n.Key == eventArgument.Substring(7));
            if (node == null)
                return;
            node.Expanded = !node.Expanded;
            ChildControlsCreated = false;
            (node.Expanded ? NodeExpanded : NodeCollapsed)?.Invoke(this, new TreeListNodeEventArgs(node));
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            ClientSideEvents.AddAttributes(this);
            if (ClientInstanceName != null)
                Attributes["data-client-name"] = ClientInstanceName;
            base.AddAttributesToRender(writer);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.RenderBeginTag(HtmlTextWriterTag.Tr);
            foreach (var column in VisibleColumns)
            {
                writer.RenderBeginTag(HtmlTextWriterTag.Th);
                writer.Write(column.Caption);
                writer.RenderEndTag();
            }
            writer.RenderEndTag();
            base.RenderContents(writer);
        }
    }

    /// <summary>A node: its key, its named values (this[name]), its children and whether they show.</summary>
    public class TreeListNode
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        internal TreeListNode(string key, TreeListNode parent, int level)
        {
            Key = key;
            ParentNode = parent;
            Level = level;
        }

        public string Key { get; }
        public TreeListNode ParentNode { get; }
        public int Level { get; }
        public bool Expanded { get; set; }
        public List<TreeListNode> ChildNodes { get; } = new List<TreeListNode>();
        public bool HasChildren => ChildNodes.Count > 0;

        public object this[string fieldName]
        {
            get => GetValue(fieldName);
            set => _values[fieldName] = value;
        }

        public object GetValue(string fieldName) => _values.TryGetValue(fieldName, out var v) ? v : null;

        internal IEnumerable<TreeListNode> Descendants() => ChildNodes.SelectMany(c => new[] { c }.Concat(c.Descendants()));
    }

    public class TreeListColumnCollection : Collection<TreeListColumn>
    {
        public TreeListColumn this[string name] => this.FirstOrDefault(c => c.Name == name || (c as TreeListDataColumn)?.FieldName == name);
    }

    public class TreeListColumn
    {
        public string Name { get; set; }
        public string Caption { get; set; }
        public bool Visible { get; set; } = true;
        public int VisibleIndex { get; set; }
        public Unit Width { get; set; }

        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(TreeListDataCellTemplateContainer))]
        public ITemplate DataCellTemplate { get; set; }
    }

    public class TreeListDataColumn : TreeListColumn
    {
        public string FieldName { get; set; }
    }

    /// <summary>The data item of a cell template: the node of its row.</summary>
    public class TreeListTemplateDataItem
    {
        public TreeListTemplateDataItem(TreeListNode row) => Row = row;
        public TreeListNode Row { get; }
    }

    public class TreeListDataCellTemplateContainer : Control, IDataItemContainer, INamingContainer
    {
        public TreeListDataCellTemplateContainer(TreeListTemplateDataItem dataItem) => DataItem = dataItem;
        public object DataItem { get; }
        int IDataItemContainer.DataItemIndex => 0;
        int IDataItemContainer.DisplayIndex => 0;
    }

    public class TreeListClientSideEvents : ClientSideEvents
    {
        public string NodeExpanding { get => Get(nameof(NodeExpanding)); set => Set(nameof(NodeExpanding), value); }
        public string NodeCollapsing { get => Get(nameof(NodeCollapsing)); set => Set(nameof(NodeCollapsing), value); }
    }

    public class TreeListImages
    {
        public ImageProperties ExpandedButton { get; } = new ImageProperties();
        public ImageProperties CollapsedButton { get; } = new ImageProperties();
        public ImageProperties DragAndDropArrowDown { get; } = new ImageProperties();
        public ImageProperties DragAndDropArrowUp { get; } = new ImageProperties();
        public ImageProperties SortAscending { get; } = new ImageProperties();
        public ImageProperties SortDescending { get; } = new ImageProperties();
        public ImageProperties PopupEditFormWindowClose { get; } = new ImageProperties();
        public ImageProperties CustomizationWindowClose { get; } = new ImageProperties();
    }

    public delegate void TreeListNodeEventHandler(object sender, TreeListNodeEventArgs e);

    public class TreeListNodeEventArgs : EventArgs
    {
        public TreeListNodeEventArgs(TreeListNode node) => Node = node;
        public TreeListNode Node { get; }
    }
}
