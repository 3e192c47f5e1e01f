/*
 * Tests whether a named table id equals another table id after the other id is resolved through
 * the given resolver.
 */
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.IncrementalLoad
{
    public static class NamedTableExtensions
    {
        public static bool EqualsTableId(this NamedTableId sourceTableId, ITableId other, INamedTableIdResolver schemaInfo)
        {
            return sourceTableId.Equals(schemaInfo.Resolve(other));
        }
    }
}
