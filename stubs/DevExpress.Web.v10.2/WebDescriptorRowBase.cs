// Stand-in for DevExpress's WebDescriptorRowBase (v10.2, commercial, not served): the row a grid's data item template
// is bound to (ASPxGridView makes one per row), its visible index and data item.
namespace DevExpress.Web.Data
{
    public class WebDescriptorRowBase
    {
        public WebDescriptorRowBase(int visibleIndex, object dataItem)
        {
            VisibleIndex = visibleIndex;
            DataItem = dataItem;
        }

        public int VisibleIndex { get; }

        public object DataItem { get; }
    }
}
