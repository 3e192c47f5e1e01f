using System;
using System.Diagnostics;
using Pelvazo.Primitives;
using Pelvazo.Reflection;

namespace ObmeDor.SqlGraph
{
    /// <summary>
    /// The published table of a pipeline marked for reporting; one per table name. Equal when their Table matches.
    /// </summary>
    [DebuggerDisplay("WH_Reporting - {Table}")]
    public class ForReportingTableId : Equatable<ForReportingTableId>, IWarehouseTableId
    {
        public ForReportingTableId(string table)
        {
            Table = table;
        }

        public string Table { get; }

        public T Accept<T>(ITableIdVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        protected override bool EqualsWhenNotNull(ForReportingTableId other)
        {
            return other.Table == Table;
        }

        protected override int InnerGetHashCode()
        {
            return Table.GetHashCodeSafe();
        }
    }

    /// <summary>
    /// The published table of a pipeline that only supports other pipelines; one per table name. Equal when their Table matches.
    /// </summary>
    [DebuggerDisplay("WH_Supporting - {Table}")]
    public class SupportingTableId : Equatable<SupportingTableId>, IWarehouseTableId
    {
        public SupportingTableId(string table)
        {
            Table = table;
        }

        public string Table { get; }

        public T Accept<T>(ITableIdVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        protected override bool EqualsWhenNotNull(SupportingTableId other)
        {
            return other.Table == Table;
        }

        protected override int InnerGetHashCode()
        {
            return Table.GetHashCodeSafe();
        }
    }

    /// <summary>
    /// The history table of a history step, named when the step is configured. Equal when their PhysicalName matches.
    /// </summary>
    [DebuggerDisplay("HS - {PhysicalName}")]
    public class HistoryTableId : Equatable<HistoryTableId>, ITableId
    {
        public HistoryTableId(string physicalName)
        {
            PhysicalName = physicalName;
        }

        public string PhysicalName { get; }

        public T Accept<T>(ITableIdVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        protected override bool EqualsWhenNotNull(HistoryTableId other)
        {
            return other.PhysicalName == PhysicalName;
        }

        protected override int InnerGetHashCode()
        {
            return PhysicalName.GetHashCodeSafe();
        }
    }

    /// <summary>
    /// The shared table that keeps the results of one REST endpoint. Equal when their PhysicalName matches.
    /// </summary>
    [DebuggerDisplay("RR - {PhysicalName}")]
    public class RestResultTableId : Equatable<RestResultTableId>, ITableId
    {
        public RestResultTableId(string physicalName)
        {
            PhysicalName = physicalName;
        }

        public string PhysicalName { get; }

        public T Accept<T>(ITableIdVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        protected override bool EqualsWhenNotNull(RestResultTableId other)
        {
            return other.PhysicalName == PhysicalName;
        }

        protected override int InnerGetHashCode()
        {
            return PhysicalName.GetHashCodeSafe();
        }
    }

    /// <summary>
    /// The temp table REST results are collected in before they are merged into their result table. Equal when their PhysicalName matches.
    /// </summary>
    [DebuggerDisplay("RR_Temp - {PhysicalName}")]
    public class RestResultTempTableId : Equatable<RestResultTempTableId>, ITableId
    {
        public RestResultTempTableId(string physicalName)
        {
            PhysicalName = physicalName;
        }

        public string PhysicalName { get; }

        public T Accept<T>(ITableIdVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        protected override bool EqualsWhenNotNull(RestResultTempTableId other)
        {
            return other.PhysicalName == PhysicalName;
        }

        protected override int InnerGetHashCode()
        {
            return PhysicalName.GetHashCodeSafe();
        }
    }

    /// <summary>
    /// The table that keeps the results of one forecasting configuration. Equal when their PhysicalName matches.
    /// </summary>
    [DebuggerDisplay("FC - {PhysicalName}")]
    public class ForecastingResultTableId : Equatable<ForecastingResultTableId>, ITableId
    {
        public ForecastingResultTableId(string physicalName)
        {
            PhysicalName = physicalName;
        }

        public string PhysicalName { get; }

        public T Accept<T>(ITableIdVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        protected override bool EqualsWhenNotNull(ForecastingResultTableId other)
        {
            return other.PhysicalName == PhysicalName;
        }

        protected override int InnerGetHashCode()
        {
            return PhysicalName.GetHashCodeSafe();
        }
    }

    /// <summary>
    /// The temp table forecasts are collected in before they replace their result table's rows. Equal when their PhysicalName matches.
    /// </summary>
    [DebuggerDisplay("FC_Temp - {PhysicalName}")]
    public class ForecastingResultTempTableId : Equatable<ForecastingResultTempTableId>, ITableId
    {
        public ForecastingResultTempTableId(string physicalName)
        {
            PhysicalName = physicalName;
        }

        public string PhysicalName { get; }

        public T Accept<T>(ITableIdVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        protected override bool EqualsWhenNotNull(ForecastingResultTempTableId other)
        {
            return other.PhysicalName == PhysicalName;
        }

        protected override int InnerGetHashCode()
        {
            return PhysicalName.GetHashCodeSafe();
        }
    }

    /// <summary>
    /// The change tracking table of a pipeline. Equal when their PhysicalName matches.
    /// </summary>
    [DebuggerDisplay("CT - {PhysicalName}")]
    public class ChangeTrackingTableId : Equatable<ChangeTrackingTableId>, ITableId
    {
        public ChangeTrackingTableId(string physicalName)
        {
            PhysicalName = physicalName;
        }

        public string PhysicalName { get; }

        public T Accept<T>(ITableIdVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        protected override bool EqualsWhenNotNull(ChangeTrackingTableId other)
        {
            return other.PhysicalName == PhysicalName;
        }

        protected override int InnerGetHashCode()
        {
            return PhysicalName.GetHashCodeSafe();
        }
    }

    /// <summary>
    /// The view that compensates a pipeline's change tracking table. Equal when their PhysicalName matches.
    /// </summary>
    [DebuggerDisplay("CTC - {PhysicalName}")]
    public class ChangeTrackingViewId : Equatable<ChangeTrackingViewId>, ITableId
    {
        public ChangeTrackingViewId(string physicalName)
        {
            PhysicalName = physicalName;
        }

        public string PhysicalName { get; }

        public T Accept<T>(ITableIdVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        protected override bool EqualsWhenNotNull(ChangeTrackingViewId other)
        {
            return other.PhysicalName == PhysicalName;
        }

        protected override int InnerGetHashCode()
        {
            return PhysicalName.GetHashCodeSafe();
        }
    }

    /// <summary>
    /// The view that relates a pipeline to the history of the pipelines it looks up. Equal when their PhysicalName matches.
    /// </summary>
    [DebuggerDisplay("HR - {PhysicalName}")]
    public class HistoryRelationshipTransformViewId : Equatable<HistoryRelationshipTransformViewId>, ITableId
    {
        public HistoryRelationshipTransformViewId(string physicalName)
        {
            PhysicalName = physicalName;
        }

        public string PhysicalName { get; }

        public T Accept<T>(ITableIdVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        protected override bool EqualsWhenNotNull(HistoryRelationshipTransformViewId other)
        {
            return other.PhysicalName == PhysicalName;
        }

        protected override int InnerGetHashCode()
        {
            return PhysicalName.GetHashCodeSafe();
        }
    }

    /// <summary>
    /// One table of updated keys per pipeline name for incremental warehouse loads. Equal when their PipelineName matches.
    /// </summary>
    [DebuggerDisplay("WH_IncKeys - {PipelineName}")]
    public class WarehouseIncrementalLoadKeysTable : Equatable<WarehouseIncrementalLoadKeysTable>, ITableId
    {
        public WarehouseIncrementalLoadKeysTable(string pipelineName)
        {
            PipelineName = pipelineName;
        }

        public string PipelineName { get; }

        public T Accept<T>(ITableIdVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        protected override bool EqualsWhenNotNull(WarehouseIncrementalLoadKeysTable other)
        {
            return other.PipelineName == PipelineName;
        }

        protected override int InnerGetHashCode()
        {
            return PipelineName.GetHashCodeSafe();
        }
    }

    /// <summary>
    /// The final staging table of a pipeline's loader; it keeps the name the pipeline had when it was created. Equal when their Table matches.
    /// </summary>
    [DebuggerDisplay("ST - {Table}")]
    public class LoaderFinalStagingTableId : Equatable<LoaderFinalStagingTableId>, IStagingTableId
    {
        public LoaderFinalStagingTableId(string table)
        {
            Table = table;
        }

        public string Table { get; }

        public T Accept<T>(ITableIdVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        protected override bool EqualsWhenNotNull(LoaderFinalStagingTableId other)
        {
            return other.Table == Table;
        }

        protected override int InnerGetHashCode()
        {
            return Table.GetHashCodeSafe();
        }
    }

    /// <summary>
    /// The final staging table of a pipeline loaded from data source tables; it keeps the name the pipeline had when it was created. Equal when their Table matches.
    /// </summary>
    [DebuggerDisplay("DS_ST - {Table}")]
    public class DataSupplierLoaderFinalStagingTableId : Equatable<DataSupplierLoaderFinalStagingTableId>, IStagingTableId
    {
        public DataSupplierLoaderFinalStagingTableId(string table)
        {
            Table = table;
        }

        public string Table { get; }

        public T Accept<T>(ITableIdVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        protected override bool EqualsWhenNotNull(DataSupplierLoaderFinalStagingTableId other)
        {
            return other.Table == Table;
        }

        protected override int InnerGetHashCode()
        {
            return Table.GetHashCodeSafe();
        }
    }

    /// <summary>
    /// REST results of one preview run. Equal when PhysicalName and PreviewInstanceId match.
    /// </summary>
    [DebuggerDisplay("RR_Preview - {PhysicalName}")]
    public class PreviewTempRestResultTableId : Equatable<PreviewTempRestResultTableId>, IPreviewTempTableId
    {
        public PreviewTempRestResultTableId(string physicalName, Guid previewInstanceId)
        {
            PhysicalName = physicalName;
            PreviewInstanceId = previewInstanceId;
        }

        public string PhysicalName { get; }

        public Guid PreviewInstanceId { get; }

        public T Accept<T>(ITableIdVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        protected override bool EqualsWhenNotNull(PreviewTempRestResultTableId other)
        {
            return other.PhysicalName == PhysicalName
                && other.PreviewInstanceId == PreviewInstanceId;
        }

        protected override int InnerGetHashCode()
        {
            return PhysicalName.GetHashCodeSafe() ^ PreviewInstanceId.GetHashCode();
        }
    }

    /// <summary>
    /// The process timestamps of one preview run. Equal when their PreviewInstanceId matches.
    /// </summary>
    [DebuggerDisplay("PT_Preview - {PreviewInstanceId}")]
    public class PreviewTempProcessTimestampTableId : Equatable<PreviewTempProcessTimestampTableId>, IPreviewTempTableId
    {
        public PreviewTempProcessTimestampTableId(Guid previewInstanceId)
        {
            PreviewInstanceId = previewInstanceId;
        }

        public Guid PreviewInstanceId { get; }

        public T Accept<T>(ITableIdVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        protected override bool EqualsWhenNotNull(PreviewTempProcessTimestampTableId other)
        {
            return other.PreviewInstanceId == PreviewInstanceId;
        }

        protected override int InnerGetHashCode()
        {
            return PreviewInstanceId.GetHashCode();
        }
    }
}
