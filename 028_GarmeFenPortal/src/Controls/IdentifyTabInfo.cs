namespace GarmeFen.Portal.Controls
{
    /// <summary>
    /// The query designer's client-action argument naming one tab of one placeholder (RemoveTabAction; written from
    /// its callers, PlaceholderHelper and ResourcePlaceholderTabHandler, beside QueryDesignerTabInfos).
    /// </summary>
    public class IdentifyTabInfo
    {
        public IdentifyTabInfo()
        {
        }

        public IdentifyTabInfo(Guid tabId, string placeholderClientId, Guid placeholderId)
        {
            TabId = tabId;
            PlaceholderClientId = placeholderClientId;
            PlaceholderId = placeholderId;
        }

        public Guid TabId { get; set; }

        public string PlaceholderClientId { get; set; }

        public Guid PlaceholderId { get; set; }
    }
}
