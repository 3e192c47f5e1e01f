/*
 * Tooltip data sent to the client; JsonProperty gives the JSON names title, text and helpUrl, and
 * the values are fixed at construction.
 */
using Newtonsoft.Json;

namespace Pelvazo.Web.Core.Tooltips
{
    public class ClientTooltip
    {
        public ClientTooltip(string title, string text, string helpUrl)
        {
            Title = title;
            Text = text;
            HelpUrl = helpUrl;
        }

        [JsonProperty("title")]
        public string Title { get; private set; }

        [JsonProperty("text")]
        public string Text { get; private set; }

        [JsonProperty("helpUrl")]
        public string HelpUrl { get; private set; }
    }
}
