/*
 * Declares a visitor over the table and view id types, with one Visit overload per kind that
 * returns a T. The out modifier makes it covariant, so a visitor producing strings can be used
 * where a visitor of object is expected. Overloads are chosen by the argument's compile-time type,
 * so a caller must hold the concrete id type to reach the right one. Adding an id type means
 * adding an overload here and in every implementation.
 */
namespace ObmeDor.SqlGraph;

/// <summary>
/// One method per kind of table id, so a warehouse dialect must decide the schema, name or file group
/// of every kind.
/// </summary>
public interface ITableIdVisitor<out T>
{
    T Visit(NamedTableId tableId);

    T Visit(ForReportingTableId tableId);

    T Visit(SupportingTableId tableId);

    T Visit(PelvazoTableId tableId);

    T Visit(HistoryTableId tableId);

    T Visit(RestResultTableId tableId);

    T Visit(PreviewTempRestResultTableId tableId);

    T Visit(PreviewTempProcessTimestampTableId tableId);

    T Visit(RestResultTempTableId tableId);

    T Visit(SourcePreviewTableId tableId);

    T Visit(DataSupplierSourcePreviewTableId tableId);

    T Visit(LoaderPreviewTableId tableId);

    T Visit(PreviewTempWarehouseTableId tableId);

    T Visit(PreviewTempHistoryTableId tableId);

    T Visit(WarehouseQueryLoaderPreviewTableId tableId);

    T Visit(WarehouseCheckDuplicatesTempTableId tableId);

    T Visit(SourceIncrementalLoadTempTable tableId);

    T Visit(SourceDeletesTempTable tableId);

    T Visit(WarehouseIncrementalLoadTempTable tableId);

    T Visit(WarehouseIncrementalLoadKeysTable tableId);

    T Visit(StepTransformPreviewViewId tableId);

    T Visit(StepTransformViewId tableId);

    T Visit(CompositeKeyTransformViewId tableId);

    T Visit(HistoryRelationshipTransformViewId tableId);

    T Visit(ChangeTrackingTableId tableId);

    T Visit(ChangeTrackingViewId tableId);

    T Visit(ForecastingResultTableId tableId);

    T Visit(ForecastingResultTempTableId tableId);

    T Visit(DataSupplierStagingTableId tableId);

    T Visit(LoaderFinalStagingTableId tableId);

    T Visit(DataSupplierLoaderFinalStagingTableId tableId);
}
