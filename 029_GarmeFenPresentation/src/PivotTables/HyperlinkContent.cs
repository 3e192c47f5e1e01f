using System;
using System.Diagnostics.CodeAnalysis;

namespace GarmeFen.Presentation.PivotTables
{
    /// <summary>
    /// A link: the text shown (also its value) and the absolute address it points to.
    /// </summary>
    public class HyperlinkContent : CellContent<string>
    {
        public Uri Uri { get; }

        [SetsRequiredMembers]
        public HyperlinkContent(string text, Uri uri) : base(text, text)
        {
            Uri = uri;
        }
    }
}
