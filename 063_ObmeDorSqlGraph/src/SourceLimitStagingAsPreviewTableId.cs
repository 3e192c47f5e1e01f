/*
 * Pairs a raw table name string with a preview instance Guid. The result is a value-compared id
 * for a preview-limited staging table, which visitors reach through Accept.
 */
using System;
using Pelvazo.Primitives;
using Pelvazo.Reflection;

namespace ObmeDor.SqlGraph
{
    [System.Diagnostics.DebuggerDisplay("SS - {" + "RawTable" + "}")]
    public class SourceLimitStagingAsPreviewTableId
        : Equatable<SourceLimitStagingAsPreviewTableId>,
          ISourceMaterializedLimitStagingAsPreviewTableId
    {
        public string RawTable
            { get; }

        public Guid PreviewInstanceId
            { get; }

        public SourceLimitStagingAsPreviewTableId(string rawTable, Guid previewInstanceId)
        {
            RawTable = rawTable;
            PreviewInstanceId = previewInstanceId;
        }

        public T Accept<T>(ITableIdVisitor<T> visitor) => visitor.Visit(this);

        /// <summary>
        /// String == compares by value and is case-sensitive, so "Orders" and "orders" give
        /// different ids.
        /// </summary>
        protected override bool EqualsWhenNotNull(
            SourceLimitStagingAsPreviewTableId other)
            => other.RawTable == RawTable
            && other.PreviewInstanceId == PreviewInstanceId;

        /// <summary>
        /// XORs the two field hashes. Equal ids share both fields, so they also share a hash.
        /// </summary>
        protected override int InnerGetHashCode()
        {
            unchecked
            {
                int hash
                    = ValueEquality.GetHashCodeSafe(RawTable)
                    ^ PreviewInstanceId.GetHashCode();
                return hash;
            }
        }
    }
}
