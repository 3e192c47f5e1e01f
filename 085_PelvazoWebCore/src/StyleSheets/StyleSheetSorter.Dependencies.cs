using System.Collections.Generic;
using System.Linq;

namespace Pelvazo.Web.Core.StyleSheets
{
    public partial class StyleSheetSorter
    {
        /// <summary>
        /// The sheets among those being ordered that a sheet names as its dependencies (by id); a dependency that
        /// is not among them has nothing to be ordered after.
        /// </summary>
        private static IEnumerable<IStyleSheet> GetDependencies(IStyleSheet styleSheet, IReadOnlyDictionary<string, IStyleSheet> styleSheetsById) =>
            styleSheet.Dependencies.Where(styleSheetsById.ContainsKey).Select(id => styleSheetsById[id]);
    }
}
