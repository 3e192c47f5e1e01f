using Pelvazo.Attributes;

namespace Pelvazo.Web.Core.Models
{
    /// <summary>
    /// One entry of a resource's download menu: the format offered (its id and the action that
    /// downloads it), with its caption, tooltip and icon.
    /// </summary>
    [UsedInTypeScript]
    public class DownloadOptionItem
    {
        public string Id { get; set; }
        public string Text { get; set; }
        public string ToolTip { get; set; }
        public string Icon { get; set; }
        public string IconClass { get; set; }
        public string ActionName { get; set; }
    }
}
