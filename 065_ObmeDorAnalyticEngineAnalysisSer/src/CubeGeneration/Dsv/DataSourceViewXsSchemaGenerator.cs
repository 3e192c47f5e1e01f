/*
 * Builds the full data source view schema for a model. Each pipeline enabled as a dimension or as
 * a measure group is reduced to a PipelineTableInformation, and the resulting array goes to the
 * dataset element generator. The table id and final column list depend on the pipeline's
 * materialization mode. Change-tracking pipelines point at their change-tracking view and its
 * compensated schema; all others point at their warehouse table and final schema.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dsv;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;
using ObmeDor.Ssas.Common;
using ObmeDor.SqlGraph;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Dsv;

internal class DataSourceViewXsSchemaGenerator : IDataSourceViewXsSchemaGenerator {
    private readonly IDataSourceViewXsElementGenerator _xsElementGenerator;
    private readonly IAnalysisServicesCubeIdentifiersGenerator _identifiersGenerator;
    private readonly IFinalSchemaProvider _finalSchemaProvider;
    private readonly DsvCalculationsProvider _dsvCalculationsProvider;
    private readonly ChangeTrackingCompensatingView _compensatingView;
    private readonly IProcessTableIdGenerator _tableIdGenerator;

    public DataSourceViewXsSchemaGenerator(
        IDataSourceViewXsElementGenerator xsElementGenerator,
        IAnalysisServicesCubeIdentifiersGenerator identifiersGenerator,
        IFinalSchemaProvider finalSchemaProvider,
        DsvCalculationsProvider dsvCalculationsProvider,
        ChangeTrackingCompensatingView changeTrackingCompensatingView,
        IProcessTableIdGenerator tableIdGenerator) {
        _xsElementGenerator = xsElementGenerator;
        _identifiersGenerator = identifiersGenerator;
        _finalSchemaProvider = finalSchemaProvider;
        _dsvCalculationsProvider = dsvCalculationsProvider;
        _compensatingView = changeTrackingCompensatingView;
        _tableIdGenerator = tableIdGenerator;
    }

    /// <summary>
    /// Pipelines with neither analytics flag set are left out entirely, so they get no table
    /// element and no unique constraint. The array is built once, so every downstream generator
    /// enumerates the same fixed list instead of rerunning the projection.
    /// </summary>
    public DataSourceViewXsSchema Generate(IReadOnlyModel model, IWarehouseConnectionInfo warehouseConnectionInfo) {

        var pipelineTableInformation = model
            .AllPipelines
            .Where(p => p.Analytics.DimensionEnabled || p.Analytics.MeasureGroupEnabled)
            .Select(p => {
                // The pipeline schema is read once and shared by the dimension lookup, the key
                // column calculation and the stored table schema.
                var pipelineSchema = p.Schema;
                var (dimensionTableId, finalSchema) = DimensionInfo(p, pipelineSchema, warehouseConnectionInfo);

                return new PipelineTableInformation(
                    p.Id,
                    p.Name.Display,
                    p.DerivedPipelineName,
                    dimensionTableId,
                    finalSchema,
                    PipelineTableSchemaExtensions.WarehouseKeyColumns(p, pipelineSchema),
                    _dsvCalculationsProvider.DsvCalculations(p),
                    pipelineSchema);
            })
            .ToArray();

        return new DataSourceViewXsSchema {
            Id = _identifiersGenerator.GenerateDataSourceViewSchemaId(),
            Element = _xsElementGenerator.Generate(pipelineTableInformation)
        };
    }

    /// <summary>
    /// Returns the resolved table id and column list for the pipeline's DSV table. Both branches
    /// resolve a generated id through the warehouse schema info. Only TrackChanges pipelines use
    /// the change-tracking view id and the compensating view's final schema. Every other mode uses
    /// the warehouse table id and the final schema provider.
    /// </summary>
    private (NamedTableId TableId, IReadOnlyList<WarehouseTableColumn> FinalSchema) DimensionInfo(IPipeline pipeline,
        IPipelineTableSchema pipelineSchema, IWarehouseConnectionInfo warehouseConnectionInfo) {
        if (pipeline.MaterializationMode == PipelineMaterializationMode.TrackChanges) {
            return (
                warehouseConnectionInfo.SchemaInfo.Resolve(_tableIdGenerator.CreateChangeTrackingViewId(pipeline)),
                _compensatingView.GetFinalSchema(pipeline, pipelineSchema)
            );
        } else {
            return (
                warehouseConnectionInfo.SchemaInfo.Resolve(_tableIdGenerator.CreateWarehouseTableId(pipeline)),
                _finalSchemaProvider.GetFinalSchemaColumns(pipeline, pipelineSchema)
            );
        }
    }
}
