using System.Collections.Generic;
using System.Linq;

namespace Pelvazo.DataSource.SageX3.Api
{
    public partial class LinkExpressionParser
    {
        /// <summary>
        /// The first component of the expression that names a field of the foreign key table, i.e.
        /// its first plain column component; null when there is none. An "indice+N" part offsets
        /// that column's index.
        /// </summary>
        private static DomainColumnName FindFirstColumnComponent(IEnumerable<DomainColumnName> foreignKeyTableFields, IEnumerable<string> allComponents)
        {
            return allComponents
                .Select(c => new DomainColumnName(c))
                .FirstOrDefault(foreignKeyTableFields.Contains);
        }
    }
}
