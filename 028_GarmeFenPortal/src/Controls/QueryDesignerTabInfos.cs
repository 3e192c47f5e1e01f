using GarmeFen.Portal.QueryDesign;
using Pelvazo.UI.OptionItems;

namespace GarmeFen.Portal.Controls
{
    // The query designer's tab and editor action arguments (see ClientActionInfos.cs); these carry the query
    // design panel's view models.

    public class AddTabInfo
    {
        public Guid PlaceholderId { get; set; }

        /// <summary>The query design panel's model of the tab (set instead of Html when that panel is used).</summary>
        public QueryPartViewModel Model { get; set; }

        public string Html { get; set; }

        public List<string> Scripts { get; } = new List<string>();

        /// <summary>Where the tab goes in the placeholder; -1 appends it.</summary>
        public int Index { get; set; } = -1;
    }

    public class AddTemplateInstanceEditorInfo
    {
        public Guid SourcePlaceholderId { get; set; }

        public string SourcePlaceholderClientId { get; set; }

        public QueryFunctionViewModel Model { get; set; }

        public string Html { get; set; }

        public List<string> Scripts { get; } = new List<string>();

        public bool SuppressAnimate { get; set; }
    }

    public class OpenContextMenuInfo
    {
        public Guid TabId { get; set; }

        public Guid PlaceholderId { get; set; }

        public int InsertIndex { get; set; }

        public List<PelvazoOptionItemBase> Items { get; set; }
    }

    public class RepopulatePlaceholderInfo
    {
        public string PlaceholderClientId { get; set; }

        public Guid PlaceholderId { get; set; }

        public List<AddTabInfo> NewTabs { get; set; }

        /// <summary>Null leaves the placeholder as it is.</summary>
        public bool? Compressed { get; set; }
    }
}
