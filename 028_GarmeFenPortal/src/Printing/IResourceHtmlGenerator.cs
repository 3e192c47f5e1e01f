/*
 * Generates HTML for a maximum width, either from a rich text object and the resource it belongs
 * to, or from a titled resource's title.
 */
using GarmeFen.Core.Resources;
using GarmeFen.Resources;
using GarmeFen.Resources.Printing;
using GarmeFen.Resources.RichTextObjects;

namespace GarmeFen.Portal.Printing
{
    public interface IResourceHtmlGenerator
    {
        string GetHtmlFromRichText(RichTextObject richText, Resource richTextContext, Pixels maxWidth);
        string GetHtmlFromTitle(IHasTitle titledResource, Pixels maxWidth);
    }
}
