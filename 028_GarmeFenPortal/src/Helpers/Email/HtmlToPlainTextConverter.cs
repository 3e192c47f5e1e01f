/*
 * Produces the plain-text form of an HTML message: each anchor with an href gets its URL appended
 * in parentheses after its visible text, then the document's text is returned without tags.
 */
using System.Linq;
using HtmlAgilityPack;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;

namespace GarmeFen.Portal.Helpers.Email
{
    [SingleInstance(As = new[] {typeof(IHtmlToPlainTextConverter)})]
    public class HtmlToPlainTextConverter : IHtmlToPlainTextConverter
    {
        public string GetPlainText(string messageHtml)
        {
            var document = new HtmlDocument();
            document.LoadHtml(messageHtml);
            var links = document.DocumentNode.SelectNodes("//a[@href]");
            // SelectNodes returns null, not an empty collection, when nothing matches.
            links?.Cast<HtmlNode>().ForEach(node =>
            {
                node.InnerHtml = node.InnerText + "(" + node.Attributes["href"].Value + ")";
            });
            return document.DocumentNode.InnerText;
        }
    }
}
