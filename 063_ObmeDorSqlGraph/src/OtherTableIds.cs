/*
 * Defines table and view identities keyed in different ways: by pipeline, data source, schema and
 * table; by a raw table name plus a preview instance Guid; by wrapping another source table id; by
 * pipeline name alone; or by step and transform position. Each compares by value over its own
 * fields, hashes by XOR of those fields' hashes, and dispatches to a visitor through Accept. The
 * DebuggerDisplay prefixes change only how the debugger shows an instance.
 */
using System;
using System.Diagnostics;
using Pelvazo.Primitives;
using Pelvazo.Reflection;

namespace ObmeDor.SqlGraph
{
    /// <summary>
    /// Holds the same four fields as DataSupplierStagingTableId, but its properties are get-only,
    /// so the constructor fixes every value. It implements the preview-table interface instead of
    /// the staging one.
    /// </summary>
    [DebuggerDisplay("{PipelineName}_{DataSourceName}_{Schema}_{SourceTable}")]
    public class DataSupplierSourcePreviewTableId
        : Equatable<DataSupplierSourcePreviewTableId>,
          ISourceMaterializedPreviewTableId
    {
        public DataSupplierSourcePreviewTableId(string pipelineName, string dataSourceName, string schema, string table)
        {
            PipelineName = pipelineName;
            DataSourceName = dataSourceName;
            Schema = schema;
            SourceTable = table;
        }

        public string PipelineName { get; }

        public string DataSourceName { get; }

        public string Schema { get; }

        public string SourceTable { get; }

        /// <summary>
        /// visitor.Visit(this) binds at compile time to the overload for this class; every other id
        /// here repeats the same line, so each one reaches its own overload.
        /// </summary>
        public T Accept<T>(ITableIdVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        protected override bool EqualsWhenNotNull(DataSupplierSourcePreviewTableId other)
        {
            return
                other.PipelineName == PipelineName
                && other.DataSourceName == DataSourceName
                && other.Schema == Schema
                && other.SourceTable == SourceTable;
        }

        protected override int InnerGetHashCode()
        {
            return PipelineName.GetHashCodeSafe()
                ^ DataSourceName.GetHashCodeSafe()
                ^ Schema.GetHashCodeSafe()
                ^ SourceTable.GetHashCodeSafe();
        }
    }

    /// <summary>
    /// Equality needs both the raw table name and the preview instance Guid, so one raw table under
    /// two preview instances gives two distinct ids.
    /// </summary>
    [DebuggerDisplay("WQ - {RawTable}")]
    public class WarehouseQueryLoaderPreviewTableId : Equatable<WarehouseQueryLoaderPreviewTableId>, IPreviewTempTableId
    {
        public WarehouseQueryLoaderPreviewTableId(string rawTable, Guid previewInstanceId)
        {
            RawTable = rawTable;
            PreviewInstanceId = previewInstanceId;
        }

        public string RawTable { get; }

        public Guid PreviewInstanceId { get; }

        public T Accept<T>(ITableIdVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        protected override bool EqualsWhenNotNull(WarehouseQueryLoaderPreviewTableId other)
        {
            return other.RawTable == RawTable
                && other.PreviewInstanceId == PreviewInstanceId;
        }

        protected override int InnerGetHashCode()
        {
            return RawTable.GetHashCodeSafe() ^ PreviewInstanceId.GetHashCode();
        }
    }

    /// <summary>
    /// Same fields and equality as WarehouseQueryLoaderPreviewTableId, but a separate type, so
    /// Accept reaches a different Visit overload.
    /// </summary>
    [DebuggerDisplay("LD - {RawTable}")]
    public class LoaderPreviewTableId : Equatable<LoaderPreviewTableId>, IPreviewTempTableId
    {
        public LoaderPreviewTableId(string rawTable, Guid previewInstanceId)
        {
            RawTable = rawTable;
            PreviewInstanceId = previewInstanceId;
        }

        public string RawTable { get; }

        public Guid PreviewInstanceId { get; }

        public T Accept<T>(ITableIdVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        protected override bool EqualsWhenNotNull(LoaderPreviewTableId other)
        {
            return other.RawTable == RawTable
                && other.PreviewInstanceId == PreviewInstanceId;
        }

        protected override int InnerGetHashCode()
        {
            return RawTable.GetHashCodeSafe() ^ PreviewInstanceId.GetHashCode();
        }
    }

    /// <summary>
    /// Unlike the two loader ids above, both properties have public setters, so the values that
    /// equality and the hash read can change after construction.
    /// </summary>
    [DebuggerDisplay("WH - {RawTable}")]
    public class PreviewTempWarehouseTableId : Equatable<PreviewTempWarehouseTableId>, IPreviewTempTableId
    {
        public PreviewTempWarehouseTableId(string rawTable, Guid previewInstanceId)
        {
            RawTable = rawTable;
            PreviewInstanceId = previewInstanceId;
        }

        public string RawTable { get; set; }

        public Guid PreviewInstanceId { get; set; }

        public T Accept<T>(ITableIdVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        protected override bool EqualsWhenNotNull(PreviewTempWarehouseTableId other)
        {
            return other.RawTable == RawTable
                   && other.PreviewInstanceId == PreviewInstanceId;
        }

        protected override int InnerGetHashCode()
        {
            return RawTable.GetHashCodeSafe() ^ PreviewInstanceId.GetHashCode();
        }
    }

    /// <summary>
    /// Same shape and settable properties as PreviewTempWarehouseTableId, but a separate type, so
    /// Accept reaches a different Visit overload.
    /// </summary>
    [DebuggerDisplay("HS - {RawTable}")]
    public class PreviewTempHistoryTableId : Equatable<PreviewTempHistoryTableId>, IPreviewTempTableId
    {
        public PreviewTempHistoryTableId(string rawTable, Guid previewInstanceId)
        {
            RawTable = rawTable;
            PreviewInstanceId = previewInstanceId;
        }

        public string RawTable { get; set; }

        public Guid PreviewInstanceId { get; set; }

        public T Accept<T>(ITableIdVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        protected override bool EqualsWhenNotNull(PreviewTempHistoryTableId other)
        {
            return other.RawTable == RawTable
                   && other.PreviewInstanceId == PreviewInstanceId;
        }

        protected override int InnerGetHashCode()
        {
            return RawTable.GetHashCodeSafe() ^ PreviewInstanceId.GetHashCode();
        }
    }

    /// <summary>
    /// Takes its whole identity from the wrapped source table id, so two instances over equal base
    /// tables are equal.
    /// </summary>
    [DebuggerDisplay("ST_IncLoad - {BaseTable}")]
    public class SourceIncrementalLoadTempTable : Equatable<SourceIncrementalLoadTempTable>, ITableId
    {
        public SourceIncrementalLoadTempTable(ISourceMaterializedTableId baseTable)
        {
            BaseTable = baseTable;
        }

        public ISourceMaterializedTableId BaseTable { get; }

        protected override bool EqualsWhenNotNull(SourceIncrementalLoadTempTable other)
        {
            // The static object.Equals treats two nulls as equal and a single null as unequal, and
            // otherwise calls the base table's own Equals.
            return Equals(other.BaseTable, BaseTable);
        }

        protected override int InnerGetHashCode()
        {
            return BaseTable.GetHashCodeSafe();
        }

        public T Accept<T>(ITableIdVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
    }

    /// <summary>
    /// Same wrapping and equality as SourceIncrementalLoadTempTable, but a distinct type, so an id
    /// of each kind over one base table reaches a different Visit overload.
    /// </summary>
    [DebuggerDisplay("ST_IncDel - {BaseTable}")]
    public class SourceDeletesTempTable : Equatable<SourceDeletesTempTable>, ITableId
    {
        public SourceDeletesTempTable(ISourceMaterializedTableId baseTable)
        {
            BaseTable = baseTable;
        }

        public ISourceMaterializedTableId BaseTable { get; }

        protected override bool EqualsWhenNotNull(SourceDeletesTempTable other)
        {
            return Equals(other.BaseTable, BaseTable);
        }

        protected override int InnerGetHashCode()
        {
            return BaseTable.GetHashCodeSafe();
        }

        public T Accept<T>(ITableIdVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
    }

    /// <summary>
    /// Keyed only by pipeline name, so two instances with the same name are equal; the name has a
    /// public setter.
    /// </summary>
    [DebuggerDisplay("WH_IncLoad - {PipelineName}")]
    public class WarehouseIncrementalLoadTempTable : Equatable<WarehouseIncrementalLoadTempTable>, ITableId
    {
        public WarehouseIncrementalLoadTempTable(string pipelineName)
        {
            PipelineName = pipelineName;
        }

        public string PipelineName { get; set; }

        protected override bool EqualsWhenNotNull(WarehouseIncrementalLoadTempTable other)
        {
            return other.PipelineName == PipelineName;
        }

        protected override int InnerGetHashCode()
        {
            return PipelineName.GetHashCodeSafe();
        }

        public T Accept<T>(ITableIdVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
    }

    /// <summary>
    /// The debugger view adds 1 to the stored step and transform numbers: StepNumber 0 and
    /// TransformNumber 2 show as S1_T3.
    /// </summary>
    [DebuggerDisplay("TR - {PipelineName}_S{StepNumber + 1}_T{TransformNumber + 1}_{ViewSuffix}")]
    public class StepTransformPreviewViewId : Equatable<StepTransformPreviewViewId>, IPreviewTempTableId
    {
        /// <summary>
        /// The constructor takes viewSuffix before transformNumber, which differs from the order in
        /// the DebuggerDisplay text.
        /// </summary>
        public StepTransformPreviewViewId(
            string pipelineName,
            int stepNumber,
            string viewSuffix,
            int transformNumber,
            Guid stepId,
            Guid previewInstanceId)
        {
            PipelineName = pipelineName;
            StepNumber = stepNumber;
            ViewSuffix = viewSuffix;
            TransformNumber = transformNumber;
            StepId = stepId;
            PreviewInstanceId = previewInstanceId;
        }

        public string PipelineName { get; }

        public int StepNumber { get; }

        public string ViewSuffix { get; }

        public int TransformNumber { get; }

        public Guid StepId { get; }

        public Guid PreviewInstanceId { get; }

        /// <summary>
        /// Equality needs all six fields, including both StepId and StepNumber as well as the
        /// preview instance Guid.
        /// </summary>
        protected override bool EqualsWhenNotNull(StepTransformPreviewViewId other)
        {
            return
                other.PipelineName == PipelineName
                && other.ViewSuffix == ViewSuffix
                && other.PreviewInstanceId == PreviewInstanceId
                && StepNumber == other.StepNumber
                && TransformNumber == other.TransformNumber
                && StepId == other.StepId;
        }

        protected override int InnerGetHashCode()
        {
            // An int hashes to its own value, so equal step and transform numbers cancel:
            // StepNumber 1 and TransformNumber 1 give 1 ^ 1 = 0, the same as 0 and 0.
            return PipelineName.GetHashCodeSafe()
                   ^ ViewSuffix.GetHashCodeSafe()
                   ^ PreviewInstanceId.GetHashCode()
                   ^ StepNumber.GetHashCode()
                   ^ TransformNumber.GetHashCode()
                   ^ StepId.GetHashCode();
        }

        public T Accept<T>(ITableIdVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
    }

    /// <summary>
    /// Keyed by pipeline name alone, like WarehouseIncrementalLoadTempTable, but its property is
    /// init-only and Accept reaches its own Visit overload.
    /// </summary>
    [DebuggerDisplay("WH_Dups - {PipelineName}")]
    public class WarehouseCheckDuplicatesTempTableId : Equatable<WarehouseCheckDuplicatesTempTableId>, ITableId
    {
        public WarehouseCheckDuplicatesTempTableId(string pipelineName)
        {
            PipelineName = pipelineName;
        }

        public string PipelineName { get; init; }

        protected override bool EqualsWhenNotNull(WarehouseCheckDuplicatesTempTableId other)
        {
            return other.PipelineName == PipelineName;
        }

        protected override int InnerGetHashCode()
        {
            return PipelineName.GetHashCodeSafe();
        }

        public T Accept<T>(ITableIdVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
    }
}
