/*
 * Holds serializable print settings: orientation, page size, margins, and section options with
 * page numbering plus header and footer rich-text references.
 */
using GarmeFen.Core.Resources;
using GarmeFen.Resources.RichTextObjects;

namespace GarmeFen.Resources.Printing;

[Serializable]
public class PrintOptions
{
    public PrintPageOrientation Orientation { get; set; }
    /// <summary>
    /// New options default to A4 with default margins, while Orientation keeps its enum default.
    /// </summary>
    public PrintPageSize PageSize { get; set; } = PrintPageSize.A4;
    public PrintMargins Margins { get; set; } = PrintMargins.Default;
    public SectionOptions SectionOptions { get; set; } = new();
}

[Serializable]
public class SectionOptions : ISection
{
    public PageNumbering PageNumbering { get; set; }
    /// <summary>
    /// Header and Footer start as empty references rather than null.
    /// </summary>
    public ResourceReference<RichTextObject> Header { get; set; } = new();
    public ResourceReference<RichTextObject> Footer { get; set; } = new();
}
