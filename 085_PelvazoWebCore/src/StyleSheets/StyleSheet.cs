/*
 * Shared helpers: an empty sheet, and extensions that join the content of distinct sheets with
 * newlines and hash a sequence as the MD5 of its concatenated member hashes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.Text;

namespace Pelvazo.Web.Core.StyleSheets
{
    public static class StyleSheet
    {
        public static readonly IStyleSheet Empty = new CustomStyleSheet("Empty", Less.Empty, string.Empty);

        [Pure]
        public static string Combine(this IEnumerable<IStyleSheet> styleSheets)
        {
            // Distinct relies on each sheet's Equals, so equal sheets contribute their content
            // only once.
            return styleSheets.Distinct()
                              .Select(s => s.Content)
                              .Join(Environment.NewLine);
        }

        [Pure]
        public static string Hash(this IEnumerable<IStyleSheet> styleSheets)
        {
            // Order matters here: the same sheets in a different order give a different hash.
            return string.Join(string.Empty, styleSheets.Select(x => x.Hash())).MD5Hash();
        }
    }
}
