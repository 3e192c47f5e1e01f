/*
 * A print section with header and footer rich-text references and a page-numbering position.
 */
using GarmeFen.Core.Resources;
using GarmeFen.Resources.RichTextObjects;

namespace GarmeFen.Resources.Printing
{
    public interface ISection
    {
        ResourceReference<RichTextObject> Header { get; }
        ResourceReference<RichTextObject> Footer { get; }
        PageNumbering PageNumbering { get; }
    }
}
