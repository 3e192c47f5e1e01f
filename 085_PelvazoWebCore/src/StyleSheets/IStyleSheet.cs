using System.Collections.Generic;

namespace Pelvazo.Web.Core.StyleSheets
{
    public interface IStyleSheet
    {
        // Style sheets need a unique identifier so that a proper cache key can be generated.
        string Id { get; }
        /// <summary>
        /// The content is Less, not plain CSS, and is compiled later.
        /// </summary>
        Less Content { get; }
        IEnumerable<string> Dependencies { get; }

        /// <summary>
        /// Returns a hash of the style sheet.
        /// </summary>
        string Hash();
    }
}
