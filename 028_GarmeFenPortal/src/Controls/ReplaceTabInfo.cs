namespace GarmeFen.Portal.Controls
{
    /// <summary>
    /// ReplaceTabAction's argument: the tab to replace in its placeholder and the tab that takes its place (written
    /// from PlaceholderHelper, its caller).
    /// </summary>
    public class ReplaceTabInfo : IdentifyTabInfo
    {
        public ReplaceTabInfo()
        {
        }

        public ReplaceTabInfo(Guid tabId, string placeholderClientId, Guid placeholderId, AddTabInfo newTab)
            : base(tabId, placeholderClientId, placeholderId)
        {
            NewTab = newTab;
        }

        public AddTabInfo NewTab { get; set; }
    }
}
