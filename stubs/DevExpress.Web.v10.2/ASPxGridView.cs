// Stand-in for DevExpress's ASPxGridView v10.2 (commercial, not served), written from the portal's
// uses: binds a list of rows and renders a plain HTML table, one column per GridViewDataColumn
// (FieldName/Caption) and, for a GridViewCommandColumn, a selection checkbox and custom buttons.
// Selection comes back from the posted checkboxes; a header link sorts by its column (asking
// CustomColumnSort first); a custom button posts back and raises CustomButtonCallback. Focus and
// selection are kept in view state (focus by visible index, selection by row key).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Web.ASPxEditors;

namespace DevExpress.Web.ASPxGridView
{
    [ParseChildren(true), PersistChildren(false)]
    public class ASPxGridView : WebControl, IPostBackEventHandler, IPostBackDataHandler, INamingContainer
    {
        private List<object> _rows = new List<object>();

        public ASPxGridView() : base(HtmlTextWriterTag.Div)
        {
        }

        public object DataSource { get; set; }
        public string KeyFieldName { get; set; }
        /// <summary>
        /// Here this is only written out as a data-client-name attribute, whereas the real grid
        /// creates a client-side object under this name for page script to call, which this stub
        /// never does.
        /// </summary>
        public string ClientInstanceName { get; set; }
        /// <summary>
        /// This stub stores the expression but never applies it, so every bound row is shown,
        /// whereas the real grid filters its rows by it.
        /// </summary>
        public string FilterExpression { get; set; }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridViewColumnCollection Columns { get; } = new GridViewColumnCollection();

        public GridViewClientSideEvents ClientSideEvents { get; } = new GridViewClientSideEvents();
        public GridViewSelection Selection => new GridViewSelection(this);
        public ASPxGridViewTextSettings SettingsText { get; } = new ASPxGridViewTextSettings();
        public ASPxGridViewSettings Settings { get; } = new ASPxGridViewSettings();
        /// <summary>
        /// This stub reads neither setting: a row click never selects a row, and the focused row is
        /// marked whatever AllowFocusedRow says. The real grid needs AllowFocusedRow to show a
        /// focused row, and it selects on row click when AllowSelectByRowClick is on.
        /// </summary>
        public ASPxGridViewBehaviorSettings SettingsBehavior { get; } = new ASPxGridViewBehaviorSettings();
        /// <summary>
        /// This stub never reads PageSize and renders every row on one page, while the real grid
        /// pages its rows, ten to a page by default.
        /// </summary>
        public ASPxGridViewPagerSettings SettingsPager { get; } = new ASPxGridViewPagerSettings();
        /// <summary>
        /// This stub never draws these images, whereas the real grid shows them in the header of
        /// the sorted column.
        /// </summary>
        public GridViewImages Images { get; } = new GridViewImages();

        public int FocusedRowIndex
        {
            get => (int?)ViewState["FocusedRowIndex"] ?? -1;
            set => ViewState["FocusedRowIndex"] = value;
        }

        /// <summary>The selected rows by key (KeyFieldName's value as text; the visible index without one).</summary>
        internal List<string> SelectedKeys
        {
            get => (List<string>)(ViewState["Selected"] ?? (ViewState["Selected"] = new List<string>()));
        }

        internal string KeyOf(int visibleIndex)
        {
            var row = GetRow(visibleIndex);
            return row == null ? null : KeyFieldName == null ? visibleIndex.ToString() : Convert.ToString(DataBinder.Eval(row, KeyFieldName));
        }

        public int VisibleRowCount => _rows.Count;

        public event ASPxGridViewTableRowEventHandler HtmlRowPrepared;
        public event ASPxGridViewTableCommandCellEventHandler HtmlCommandCellPrepared;
        public event CustomColumnSortEventHandler CustomColumnSort;
        public event ASPxGridViewCustomButtonCallbackEventHandler CustomButtonCallback;
        public event ASPxGridViewCustomButtonEventHandler CustomButtonInitialize;
        public event ASPxGridViewCustomDataCallbackEventHandler CustomDataCallback;
        public event EventHandler SelectionChanged;
        public event EventHandler BeforePerformDataSelect;

        public override void DataBind()
        {
            BeforePerformDataSelect?.Invoke(this, EventArgs.Empty);
            base.DataBind();
            _rows = DataSource is IEnumerable rows ? rows.Cast<object>().ToList() : new List<object>();
            if (ViewState["SortField"] is string field)
                Sort(field, (ColumnSortOrder)ViewState["SortOrder"]);
            CreateTemplates();
        }

        private readonly Dictionary<(int, GridViewColumn), GridViewDataItemTemplateContainer> _templates = new Dictionary<(int, GridViewColumn), GridViewDataItemTemplateContainer>();

        /// <summary>
        /// A data column's DataItemTemplate is made once a row, as the grid's child (its controls post back), and bound
        /// with the row's descriptor as its data item.
        /// </summary>
        private void CreateTemplates()
        {
            Controls.Clear();
            _templates.Clear();
            for (var i = 0; i < _rows.Count; i++)
                foreach (var column in Columns.OfType<GridViewDataColumn>().Where(c => c.DataItemTemplate != null))
                {
                    var container = new GridViewDataItemTemplateContainer(new DevExpress.Web.Data.WebDescriptorRowBase(i, _rows[i])) { ID = "t" + i + "_" + Columns.IndexOf(column) };
                    column.DataItemTemplate.InstantiateIn(container);
                    Controls.Add(container);
                    container.DataBind();
                    _templates[(i, column)] = container;
                }
        }

        public object GetRow(int visibleIndex) => visibleIndex >= 0 && visibleIndex < _rows.Count ? _rows[visibleIndex] : null;

        /// <summary>One field gives its value; several give an array of their values.</summary>
        public object GetRowValues(int visibleIndex, params string[] fieldNames)
        {
            var row = GetRow(visibleIndex);
            if (row == null)
                return null;
            var values = fieldNames.Select(f => DataBinder.Eval(row, f)).ToArray();
            return values.Length == 1 ? values[0] : values;
        }

        public List<object> GetSelectedFieldValues(params string[] fieldNames) =>
            Enumerable.Range(0, _rows.Count).Where(i => SelectedKeys.Contains(KeyOf(i))).Select(i => GetRowValues(i, fieldNames)).ToList();

        public int FindVisibleIndexByKeyValue(object keyValue) =>
            _rows.FindIndex(r => Equals(DataBinder.Eval(r, KeyFieldName), keyValue));

        /// <summary>
        /// For a grid inside another grid's row (a detail grid), the values of that master row: the
        /// data item of the nearest data item container around this grid (a row template's: the row's).
        /// </summary>
        public object GetMasterRowFieldValues(params string[] fieldNames)
        {
            for (var c = NamingContainer; c != null; c = c.NamingContainer)
                if (c is IDataItemContainer container)
                {
                    var row = container.DataItem is DevExpress.Web.Data.WebDescriptorRowBase descriptor ? descriptor.DataItem : container.DataItem;
                    var values = fieldNames.Select(f => DataBinder.Eval(row, f)).ToArray();
                    return values.Length == 1 ? values[0] : values;
                }
            return null;
        }

        private void Sort(string fieldName, ColumnSortOrder order)
        {
            var source = _rows.ToList();
            var indexes = Enumerable.Range(0, source.Count).ToList();
            indexes.Sort((a, b) =>
            {
                var args = new CustomColumnSortEventArgs(a, b, order);
                CustomColumnSort?.Invoke(this, args);
                if (args.Handled)
                    return args.Result;
                var r = Comparer.Default.Compare(DataBinder.Eval(source[a], fieldName), DataBinder.Eval(source[b], fieldName));
                return order == ColumnSortOrder.Descending ? -r : r;
            });
            _rows = indexes.Select(i => source[i]).ToList();
        }

        /// <summary>"sort:field", "button:id:index", "focus:index" or "custom:parameters".</summary>
        public void RaisePostBackEvent(string eventArgument)
        {
            var parts = eventArgument.Split(new[] { ':' }, 2);
            switch (parts[0])
            {
                case "sort":
                    var order = Equals(ViewState["SortField"], parts[1]) && (ColumnSortOrder)ViewState["SortOrder"] == ColumnSortOrder.Ascending
                        ? ColumnSortOrder.Descending : ColumnSortOrder.Ascending;
                    ViewState["SortField"] = parts[1];
                    ViewState["SortOrder"] = order;
                    Sort(parts[1], order);
                    CreateTemplates();
                    break;
                case "button":
                    var b = parts[1].Split(':');
                    CustomButtonCallback?.Invoke(this, new ASPxGridViewCustomButtonCallbackEventArgs(b[0], int.Parse(b[1])));
                    break;
                case "focus":
                    FocusedRowIndex = int.Parse(parts[1]);
                    break;
                case "custom":
                    // This stub never reads the handler's Result, whereas the real grid sends it
                    // back to the client-side callback that asked for it.
                    CustomDataCallback?.Invoke(this, new ASPxGridViewCustomDataCallbackEventArgs(parts[1]));
                    break;
            }
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            if (postCollection[UniqueID + "$rendered"] == null)
                return false;
            var posted = (postCollection.GetValues(UniqueID + "$sel") ?? new string[0]).ToList();
            if (posted.OrderBy(k => k).SequenceEqual(SelectedKeys.OrderBy(k => k)))
                return false;
            ViewState["Selected"] = posted;
            return true;
        }

        public void RaisePostDataChangedEvent() => SelectionChanged?.Invoke(this, EventArgs.Empty);

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            Page?.RegisterRequiresPostBack(this);
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            ClientSideEvents.AddAttributes(this);
            if (ClientInstanceName != null)
                Attributes["data-client-name"] = ClientInstanceName;
            if (Settings.VerticalScrollableHeight > 0)
                Style["max-height"] = Settings.VerticalScrollableHeight + "px";
            base.AddAttributesToRender(writer);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "hidden");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID + "$rendered");
            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();
            // Here only Visible hides a column: a VisibleIndex of -1, which hides a column in the
            // real grid, just sorts it first.
            var columns = Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).ToList();
            var table = new Table();
            var header = new TableHeaderRow();
            foreach (var column in columns)
            {
                var cell = new TableHeaderCell();
                if (column is GridViewDataColumn data && data.FieldName != null && Page != null)
                    cell.Controls.Add(new HyperLink { Text = column.Caption ?? data.FieldName, NavigateUrl = Page.ClientScript.GetPostBackClientHyperlink(this, "sort:" + data.FieldName) });
                else
                    cell.Text = column.Caption;
                header.Cells.Add(cell);
            }
            table.Rows.Add(header);
            if (_rows.Count == 0)
                table.Rows.Add(new TableRow { Cells = { new TableCell { Text = SettingsText.EmptyDataRow, ColumnSpan = Math.Max(1, columns.Count) } } });
            for (var i = 0; i < _rows.Count; i++)
            {
                var row = new TableRow();
                if (i == FocusedRowIndex)
                    row.CssClass = "focused";
                foreach (var column in columns)
                    row.Cells.Add(RenderCell(column, i));
                HtmlRowPrepared?.Invoke(this, new ASPxGridViewTableRowEventArgs(GridViewRowType.Data, i, row));
                table.Rows.Add(row);
            }
            table.RenderControl(writer);
        }

        private TableCell RenderCell(GridViewColumn column, int visibleIndex)
        {
            var cell = new TableCell();
            switch (column)
            {
                case GridViewCommandColumn command:
                    if (command.ShowSelectCheckbox)
                    {
                        var box = new CheckBox();
                        box.InputAttributes["name"] = UniqueID + "$sel";
                        box.InputAttributes["value"] = KeyOf(visibleIndex);
                        box.Checked = SelectedKeys.Contains(KeyOf(visibleIndex));
                        cell.Controls.Add(box);
                    }
                    foreach (var button in command.CustomButtons)
                    {
                        var init = new ASPxGridViewCustomButtonEventArgs(button.ID, visibleIndex);
                        CustomButtonInitialize?.Invoke(this, init);
                        if (init.Visible != DefaultBoolean.False && Page != null)
                            cell.Controls.Add(new HyperLink { Text = button.Text, NavigateUrl = Page.ClientScript.GetPostBackClientHyperlink(this, "button:" + button.ID + ":" + visibleIndex) });
                    }
                    HtmlCommandCellPrepared?.Invoke(this, new ASPxGridViewTableCommandCellEventArgs(visibleIndex, cell));
                    break;
                case GridViewDataColumn templated when _templates.TryGetValue((visibleIndex, templated), out var container):
                    var html = new System.IO.StringWriter();
                    container.RenderControl(new HtmlTextWriter(html));
                    cell.Controls.Add(new LiteralControl(html.ToString()));
                    break;
                case GridViewDataDateColumn date when date.FieldName != null:
                    cell.Text = System.Web.HttpUtility.HtmlEncode(DataBinder.Eval(GetRow(visibleIndex), date.FieldName, "{0:" + (date.PropertiesDateEdit.DisplayFormatString ?? "d") + "}"));
                    break;
                case GridViewDataColumn data when data.FieldName != null:
                    cell.Text = System.Web.HttpUtility.HtmlEncode(Convert.ToString(DataBinder.Eval(GetRow(visibleIndex), data.FieldName)));
                    break;
            }
            return cell;
        }
    }

    public class GridViewColumnCollection : Collection<GridViewColumn>
    {
    }

    public class GridViewColumn
    {
        public string Name { get; set; }
        public string Caption { get; set; }
        public bool Visible { get; set; } = true;
        public int VisibleIndex { get; set; }
    }

    public class GridViewDataColumn : GridViewColumn
    {
        public string FieldName { get; set; }

        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(GridViewDataItemTemplateContainer))]
        public ITemplate DataItemTemplate { get; set; }
    }

    /// <summary>The container of a data item template: its data item is the row's descriptor.</summary>
    public class GridViewDataItemTemplateContainer : Control, IDataItemContainer, INamingContainer
    {
        public GridViewDataItemTemplateContainer(DevExpress.Web.Data.WebDescriptorRowBase row) => DataItem = row;
        public object DataItem { get; }
        int IDataItemContainer.DataItemIndex => ((DevExpress.Web.Data.WebDescriptorRowBase)DataItem).VisibleIndex;
        int IDataItemContainer.DisplayIndex => ((DevExpress.Web.Data.WebDescriptorRowBase)DataItem).VisibleIndex;
    }

    public class GridViewDataDateColumn : GridViewDataColumn
    {
        public DateEditProperties PropertiesDateEdit { get; } = new DateEditProperties();
    }

    public class DateEditProperties
    {
        public string DisplayFormatString { get; set; }
    }

    /// <summary>The selection checkbox column and the custom buttons of each row.</summary>
    public class GridViewCommandColumn : GridViewColumn
    {
        public bool ShowSelectCheckbox { get; set; }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public Collection<GridViewCommandColumnCustomButton> CustomButtons { get; } = new Collection<GridViewCommandColumnCustomButton>();
    }

    public class GridViewCommandColumnCustomButton
    {
        public string ID { get; set; }
        public string Text { get; set; }
    }

    /// <summary>The grid's selected rows, kept by key so that they stay selected when the rows move.</summary>
    public class GridViewSelection
    {
        private readonly ASPxGridView _grid;

        internal GridViewSelection(ASPxGridView grid) => _grid = grid;

        public bool IsRowSelected(int visibleIndex) => _grid.SelectedKeys.Contains(_grid.KeyOf(visibleIndex));
        public void SelectRow(int visibleIndex) => SelectKey(_grid.KeyOf(visibleIndex));
        public void UnselectAll() => _grid.SelectedKeys.Clear();
        public void SelectRowByKey(object keyValue) => SelectKey(Convert.ToString(keyValue));
        public void UnselectRowByKey(object keyValue) => _grid.SelectedKeys.Remove(Convert.ToString(keyValue));

        private void SelectKey(string key)
        {
            if (key != null && !_grid.SelectedKeys.Contains(key))
                _grid.SelectedKeys.Add(key);
        }
    }

    public class GridViewClientSideEvents : ClientSideEvents
    {
        public string Init { get => Get(nameof(Init)); set => Set(nameof(Init), value); }
        public string ColumnSorting { get => Get(nameof(ColumnSorting)); set => Set(nameof(ColumnSorting), value); }
        public string FocusedRowChanged { get => Get(nameof(FocusedRowChanged)); set => Set(nameof(FocusedRowChanged), value); }
        public string SelectionChanged { get => Get(nameof(SelectionChanged)); set => Set(nameof(SelectionChanged), value); }
        public string RowDblClick { get => Get(nameof(RowDblClick)); set => Set(nameof(RowDblClick), value); }
    }

    public class ASPxGridViewTextSettings
    {
        public string EmptyDataRow { get; set; }
    }

    public class ASPxGridViewSettings
    {
        public int VerticalScrollableHeight { get; set; }
    }

    public class ASPxGridViewBehaviorSettings
    {
        public bool AllowSelectByRowClick { get; set; }
        public bool AllowFocusedRow { get; set; }
    }

    public class ASPxGridViewPagerSettings
    {
        public int PageSize { get; set; } = 10;
    }

    public class GridViewImages
    {
        public ImageProperties HeaderSortUp { get; } = new ImageProperties();
        public ImageProperties HeaderSortDown { get; } = new ImageProperties();
    }

    public enum GridViewRowType
    {
        Data,
        Header,
        EmptyDataRow
    }

    public delegate void ASPxGridViewTableRowEventHandler(object sender, ASPxGridViewTableRowEventArgs e);
    public delegate void ASPxGridViewTableCommandCellEventHandler(object sender, ASPxGridViewTableCommandCellEventArgs e);
    public delegate void CustomColumnSortEventHandler(object sender, CustomColumnSortEventArgs e);
    public delegate void ASPxGridViewCustomButtonCallbackEventHandler(object sender, ASPxGridViewCustomButtonCallbackEventArgs e);
    public delegate void ASPxGridViewCustomButtonEventHandler(object sender, ASPxGridViewCustomButtonEventArgs e);
    public delegate void ASPxGridViewCustomDataCallbackEventHandler(object sender, ASPxGridViewCustomDataCallbackEventArgs e);

    public class ASPxGridViewTableRowEventArgs : EventArgs
    {
        public ASPxGridViewTableRowEventArgs(GridViewRowType rowType, int visibleIndex, TableRow row)
        {
            RowType = rowType;
            VisibleIndex = visibleIndex;
            Row = row;
        }

        public GridViewRowType RowType { get; }
        public int VisibleIndex { get; }
        public TableRow Row { get; }
    }

    public class ASPxGridViewTableCommandCellEventArgs : EventArgs
    {
        public ASPxGridViewTableCommandCellEventArgs(int visibleIndex, TableCell cell)
        {
            VisibleIndex = visibleIndex;
            Cell = cell;
        }

        public int VisibleIndex { get; }
        public TableCell Cell { get; }
    }

    /// <summary>Asks the handler to order two rows (by their index in the bound list); Handled keeps Result.</summary>
    public class CustomColumnSortEventArgs : EventArgs
    {
        public CustomColumnSortEventArgs(int listSourceRowIndex1, int listSourceRowIndex2, ColumnSortOrder sortOrder)
        {
            ListSourceRowIndex1 = listSourceRowIndex1;
            ListSourceRowIndex2 = listSourceRowIndex2;
            SortOrder = sortOrder;
        }

        public int ListSourceRowIndex1 { get; }
        public int ListSourceRowIndex2 { get; }
        public ColumnSortOrder SortOrder { get; }
        public int Result { get; set; }
        public bool Handled { get; set; }
    }

    public class ASPxGridViewCustomButtonCallbackEventArgs : EventArgs
    {
        public ASPxGridViewCustomButtonCallbackEventArgs(string buttonID, int visibleIndex)
        {
            ButtonID = buttonID;
            VisibleIndex = visibleIndex;
        }

        public string ButtonID { get; }
        public int VisibleIndex { get; }
    }

    public class ASPxGridViewCustomButtonEventArgs : EventArgs
    {
        public ASPxGridViewCustomButtonEventArgs(string buttonID, int visibleIndex)
        {
            ButtonID = buttonID;
            VisibleIndex = visibleIndex;
        }

        public string ButtonID { get; }
        public int VisibleIndex { get; }
        public DefaultBoolean Visible { get; set; } = DefaultBoolean.Default;
    }

    public class ASPxGridViewCustomDataCallbackEventArgs : EventArgs
    {
        public ASPxGridViewCustomDataCallbackEventArgs(string parameters) => Parameters = parameters;

        public string Parameters { get; }
        public object Result { get; set; }
    }
}
