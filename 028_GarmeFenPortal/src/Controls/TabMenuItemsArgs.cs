namespace GarmeFen.Portal.Controls
{
    /// <summary>
    /// A request for a placeholder tab's context menu items (client JSON): the placeholder and the
    /// tabs the menu is for (Guid.Empty stands for the placeholder itself).
    /// </summary>
    public class TabMenuItemsArgs
    {
        public Guid PlaceholderId { get; set; }

        public string PlaceholderClientId { get; set; }

        public IEnumerable<Guid> TabIds { get; set; }
    }
}
