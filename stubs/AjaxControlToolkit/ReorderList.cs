// Stand-in for AjaxControlToolkit's ReorderList (not served here), written from the report pack
// view's uses: a data-bound list that instantiates ItemTemplate per data item and renders plain
// HTML (a <ul> with one <li> per item, each with move-up, move-down and delete links that post
// back). A move reorders the bound IList and raises ItemReorder; a delete raises DeleteCommand.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace AjaxControlToolkit
{
    [ParseChildren(true), PersistChildren(false)]
    public class ReorderList : WebControl, IPostBackEventHandler, INamingContainer
    {
        private readonly List<ReorderListItem> _items = new List<ReorderListItem>();

        public ReorderList() : base(HtmlTextWriterTag.Ul)
        {
        }

        public object DataSource { get; set; }

        /// <summary>The data item field holding each item's key (rendered as the li's data-key).</summary>
        public string DataKeyField { get; set; }

        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(ReorderListItem))]
        public ITemplate ItemTemplate { get; set; }

        /// <summary>The items of the last DataBind, in data order.</summary>
        public IList<ReorderListItem> Items => _items;

        public event EventHandler<ReorderListItemEventArgs> ItemDataBound;
        public event EventHandler<ReorderListCommandEventArgs> DeleteCommand;
        public event EventHandler<ReorderListItemReorderEventArgs> ItemReorder;

        public override void DataBind()
        {
            OnDataBinding(EventArgs.Empty);
            Controls.Clear();
            _items.Clear();
            var index = 0;
            foreach (var dataItem in (IEnumerable)DataSource ?? new object[0])
            {
                var item = new ReorderListItem(dataItem, index++);
                ItemTemplate?.InstantiateIn(item);
                Controls.Add(item);
                _items.Add(item);
                item.DataBind();
                ItemDataBound?.Invoke(this, new ReorderListItemEventArgs(item));
            }
        }

        /// <summary>"move:from:to" moves an item of the bound list; "delete:index" asks to delete one.</summary>
        public void RaisePostBackEvent(string eventArgument)
        {
            var parts = eventArgument.Split(':');
            var from = int.Parse(parts[1]);
            if (parts[0] == "delete")
            {
                DeleteCommand?.Invoke(this, new ReorderListCommandEventArgs(ItemAt(from), "Delete", null));
                return;
            }
            var to = int.Parse(parts[2]);
            if (DataSource is IList list && to >= 0 && to < list.Count)
            {
                var moved = list[from];
                list.RemoveAt(from);
                list.Insert(to, moved);
                ItemReorder?.Invoke(this, new ReorderListItemReorderEventArgs(ItemAt(from), from, to));
            }
        }

        private ReorderListItem ItemAt(int index) => index < _items.Count ? _items[index] : new ReorderListItem(null, index);

        protected override void RenderContents(HtmlTextWriter writer)
        {
            foreach (var item in _items)
            {
                if (!string.IsNullOrEmpty(item.CssClass))
                    writer.AddAttribute(HtmlTextWriterAttribute.Class, item.CssClass);
                if (DataKeyField != null && item.DataItem != null)
                    writer.AddAttribute("data-key", Convert.ToString(DataBinder.Eval(item.DataItem, DataKeyField)));
                writer.RenderBeginTag(HtmlTextWriterTag.Li);
                item.RenderControl(writer);
                // The toolkit's ReorderList reorders items by client-side drag and drop, using its
                // drag handle and reorder templates. This stub has no such templates or client
                // script and offers only these up, down and delete links, each of which posts back
                // to RaisePostBackEvent.
                RenderLink(writer, "move:" + item.ItemIndex + ":" + (item.ItemIndex - 1), "&#8593;");
                RenderLink(writer, "move:" + item.ItemIndex + ":" + (item.ItemIndex + 1), "&#8595;");
                RenderLink(writer, "delete:" + item.ItemIndex, "&#215;");
                writer.RenderEndTag();
            }
        }

        private void RenderLink(HtmlTextWriter writer, string argument, string text)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Href, Page == null ? "#" : Page.ClientScript.GetPostBackClientHyperlink(this, argument));
            writer.RenderBeginTag(HtmlTextWriterTag.A);
            writer.Write(text);
            writer.RenderEndTag();
        }
    }

    /// <summary>One item of a ReorderList: the container its ItemTemplate is instantiated in.</summary>
    public class ReorderListItem : WebControl, IDataItemContainer, INamingContainer
    {
        public ReorderListItem(object dataItem, int itemIndex) : base(HtmlTextWriterTag.Div)
        {
            DataItem = dataItem;
            ItemIndex = itemIndex;
        }

        public object DataItem { get; }
        public int ItemIndex { get; }
        public int DataItemIndex => ItemIndex;
        int IDataItemContainer.DisplayIndex => ItemIndex;
    }

    public class ReorderListItemEventArgs : EventArgs
    {
        public ReorderListItemEventArgs(ReorderListItem item) => Item = item;
        public ReorderListItem Item { get; }
    }

    public class ReorderListCommandEventArgs : CommandEventArgs
    {
        public ReorderListCommandEventArgs(ReorderListItem item, string commandName, object commandArgument) : base(commandName, commandArgument) => Item = item;
        public ReorderListItem Item { get; }
    }

    public class ReorderListItemReorderEventArgs : ReorderListItemEventArgs
    {
        public ReorderListItemReorderEventArgs(ReorderListItem item, int oldIndex, int newIndex) : base(item)
        {
            OldIndex = oldIndex;
            NewIndex = newIndex;
        }

        public int OldIndex { get; }
        public int NewIndex { get; }
    }
}
