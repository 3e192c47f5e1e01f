/*
 * Identifies a preview-limited staging table built from a data-supplier staging table. It pairs
 * that raw table id with a preview instance Guid, and is compared and hashed by those two values.
 * Accept routes it to the matching visitor overload.
 */
using System;
using Pelvazo.Primitives;
using Pelvazo.Reflection;

namespace ObmeDor.SqlGraph
{
    [System.Diagnostics.DebuggerDisplay("DS - {" + "RawTable.PipelineName" + "}" + "_" + "{" + "RawTable.DataSourceName" + "}" +  "_" +  "{" + "RawTable.Schema" + "}" + "_" + "{" + "RawTable.SourceTable" + "}")]
    public class DataSupplierSourceLimitStagingAsPreviewTableId
        : Equatable<DataSupplierSourceLimitStagingAsPreviewTableId>,
          ISourceMaterializedLimitStagingAsPreviewTableId
    {
        public DataSupplierStagingTableId RawTable
            { get; }

        public Guid PreviewInstanceId
            { get; }

        public DataSupplierSourceLimitStagingAsPreviewTableId(DataSupplierStagingTableId rawTable, Guid previewInstanceId)
        {
            RawTable = rawTable;
            PreviewInstanceId = previewInstanceId;
        }

        /// <summary>
        /// Passing this as the concrete type selects the visitor's Visit overload for this class.
        /// </summary>
        public T Accept<T>(ITableIdVisitor<T> visitor) => visitor.Visit(this);

        /// <summary>
        /// Static object.Equals counts two null raw tables as equal and a single null as unequal.
        /// Otherwise it defers to the raw table's own Equals.
        /// </summary>
        protected override bool EqualsWhenNotNull(
            DataSupplierSourceLimitStagingAsPreviewTableId other)
            => Equals(other.RawTable, RawTable)
            && other.PreviewInstanceId == PreviewInstanceId;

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
