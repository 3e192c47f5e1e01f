using System.Collections.Generic;
using System.Drawing.Text;

namespace GarmeFen.Portal.Helpers
{
    /// <summary>
    /// Returns no available font names.
    /// </summary>
    public class NullFontProvider : IFontProvider
    {
        public IEnumerable<string> AvailableFontNames
        {
            // Yields an empty sequence, never null.
            get { yield break; }
        }
    }
}
