/*
 * Turns model objects into the strings used as Analysis Services ids and names, building on
 * ICubeIdentifiersGenerator. The Generate methods derive a string from pipelines, columns, roles
 * or the model. The Sanitize methods take typed ids and names from the input-side cube model and
 * return their string forms. Several concepts have overloads for different input types, so a
 * caller holding either an IPipeline or only its DomainObjectId can get a measure group or
 * dimension id.
 */
using ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Dsv;
using ObmeDor.CubeModel;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Security;
using HierarchyId = ObmeDor.CubeModel.HierarchyId;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration
{
    public interface IAnalysisServicesCubeIdentifiersGenerator : ICubeIdentifiersGenerator
    {
        /// <summary>
        /// Methods without parameters can draw only on the implementation's own state, not on any
        /// model object.
        /// </summary>
        string GenerateDataSourceId();
        string GenerateDataSourceViewId();
        string GenerateDataSourceViewSchemaId();
        string GenerateTableUniqueId(PipelineTableInformation pipeline);
        string GenerateTableId(IPipeline pipeline);
        string GenerateTableId(PipelineTableInformation pipeline);
        string GenerateColumnId(IColumn column);
        string GenerateColumnId(WarehouseTableColumn column);
        string GenerateColumnId(CalculatedColumn column);
        string GenerateDataSourceName();
        string GenerateDataSourceViewName();
        string GenerateDatabasePermissionName(ResolvedModelRole role);
        string GenerateCubePermissionName(ResolvedModelRole role);
        string GenerateCubeName(IReadOnlyModel model);
        string GeneratePartitionName();
        string GenerateNaturalHierarchyLevelAttributeId(IHierarchyAnalytics hierarchy, IColumn column);
        string GenerateMeasureGroupId(IPipeline pipeline);
        string GenerateMeasureGroupId(DomainObjectId pipelineId);
        string GenerateDimensionId(IPipeline pipeline);
        string GenerateDimensionId(DomainObjectId pipelineId);
        string GenerateDimensionAttributeId(IColumn column);
        string SanitizeMeasureId(CMeasureId measureId);

        /// <summary>
        /// These are the id counterparts of the partition, cube and permission names.
        /// GenerateCubeId takes no model, unlike GenerateCubeName.
        /// </summary>
        string GeneratePartitionId();
        string GenerateCubeId();
        string GenerateDatabasePermissionId(ResolvedModelRole role);
        string GenerateCubePermissionId(ResolvedModelRole role);

        string SanitizeDimensionName(DimensionName name);
        string SanitizeHierarchyLevelName(HierarchyLevelName name);
        string SanitizeDimensionAttributeId(AttributeId attributeId);
        string SanitizeMeasureGroupId(MeasureGroupId pipeline);
        string SanitizeCubeDimensionId(CubeDimensionId cubeDimensionId);
        string SanitizeDimensionId(DimensionId id);
        string SanitizeHierarchyId(HierarchyId id);
        string SanitizeColumnId(CColumnName name);
        string SanitizeTableId(CTableId tableId);
    }
}
