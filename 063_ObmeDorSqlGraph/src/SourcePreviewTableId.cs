/*
 * Identifies a preview table by a single table name, with equality on that name alone and a
 * debugger view that shows just the name.
 */
using System.Diagnostics;
using Pelvazo.Primitives;
using Pelvazo.Reflection;

namespace ObmeDor.SqlGraph
{
    [DebuggerDisplay("{Table}")]
    public class SourcePreviewTableId : Equatable<SourcePreviewTableId>, ISourceMaterializedPreviewTableId
    {
        public SourcePreviewTableId(string table)
        {
            Table = table;
        }

        public string Table { get; }

        protected override bool EqualsWhenNotNull(SourcePreviewTableId other)
        {
            return other.Table == Table;
        }

        protected override int InnerGetHashCode()
        {
            return Table.GetHashCodeSafe();
        }

        /// <summary>
        /// Dispatches to the visitor's Visit overload for SourcePreviewTableId.
        /// </summary>
        public T Accept<T>(ITableIdVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
    }
}
