namespace GarmeFen.Portal.Controls
{
    /// <summary>
    /// HighlightTabAction's argument: the tab to mark in its placeholder, and whether it is highlighted (true while
    /// its template instance editor is open) or the highlight is cleared (written from PlaceholderHelper, its caller).
    /// </summary>
    public class HighlightTabInfo : IdentifyTabInfo
    {
        public HighlightTabInfo()
        {
        }

        public HighlightTabInfo(Guid tabId, string placeholderClientId, Guid placeholderId, bool highlighted)
            : base(tabId, placeholderClientId, placeholderId)
        {
            Highlighted = highlighted;
        }

        public bool Highlighted { get; set; }
    }
}
