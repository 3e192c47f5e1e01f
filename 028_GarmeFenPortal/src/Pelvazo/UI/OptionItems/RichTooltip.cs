/*
 * Title, content and optional help code of a tooltip. As a record, two instances compare equal
 * when all three values match.
 */
using Pelvazo.Attributes;

namespace Pelvazo.UI.OptionItems
{
    [UsedInTypeScript]
    public record RichTooltip
    {
        public RichTooltip()
        {
        }

        public RichTooltip(string title, string content, string helpCode = null)
        {
            Title = title;
            Content = content;
            HelpCode = helpCode;
        }

        public string Title { get; set; }
        public string Content { get; set; }
        public string HelpCode { get; set; }
    }
}
