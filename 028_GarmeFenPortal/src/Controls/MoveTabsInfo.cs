using System.Linq;

namespace GarmeFen.Portal.Controls
{
    /// <summary>
    /// MoveTabAction's argument: a placeholder's tab ids in their new order, so the client reorders the tabs it has
    /// (written from its callers, PlaceholderHelper and ResourcePlaceholderTabHandler).
    /// </summary>
    public class MoveTabsInfo
    {
        public MoveTabsInfo()
        {
        }

        public MoveTabsInfo(string placeholderClientId, Guid placeholderId, IEnumerable<Guid> tabIds)
        {
            PlaceholderClientId = placeholderClientId;
            PlaceholderId = placeholderId;
            TabIds = tabIds.ToList();
        }

        public string PlaceholderClientId { get; set; }

        public Guid PlaceholderId { get; set; }

        public List<Guid> TabIds { get; set; }
    }
}
