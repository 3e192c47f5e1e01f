/*
 * Works out which cube objects a pipeline created are referred to by a query, by matching names in
 * a PipelineCubeObjectCollection against a QueryCubeObjectCollection. Hierarchy and attribute
 * matches also require the query's dimension to be in the pipeline's case-insensitive
 * DimensionNames set. UsedColumns joins the attribute and measure results and separates out a
 * count measure. IsNonAnalyticPipeline tells whether the pipeline created any cube objects at all.
 */
using ObmeDor.CubeModel;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Validation.Pipeline;
using Pelvazo.Query;

namespace ObmeDor.UI.Controllers.Helper.CubeObjects;

public static class CubeObjectDependencies
{
    public static IEnumerable<PipelineCubeObjectIdentifier> UsedDimensions(this PipelineCubeObjectCollection pipelineObjects, QueryCubeObjectCollection queryObjects) =>
        pipelineObjects.Dimensions.Where(pd => queryObjects.Dimensions.Any(d => d.DimensionName == pd.Name));

    public static IEnumerable<PipelineCubeObjectIdentifier> UsedHierarchies(this PipelineCubeObjectCollection pipelineObjects, QueryCubeObjectCollection queryObjects) =>
        pipelineObjects.Hierarchies.Where(ph => 
            queryObjects.Hierarchies.Any(qh => 
            qh.AttributeName == ph.Name 
            && pipelineObjects.DimensionNames.Contains(qh.DimensionName)));

    public static (List<PipelineCubeObjectIdentifier> UsedColumns, bool UsedCountMeasure)
        UsedColumns(this PipelineCubeObjectCollection pipelineObjects, QueryCubeObjectCollection queryObjects, CMeasureId countMeasureId)
    {
        var usedAttributes = pipelineObjects.UsedAttributes(queryObjects);

        // Turned into a list because it is scanned more than once below.
        var usedMeasures =pipelineObjects.UsedMeasures(queryObjects).ToList();

        if (countMeasureId == null)
            return (usedAttributes.Concat(usedMeasures).ToList(), false);

        // Example: used measures [A, C] with count id C give the attribute columns plus A, and
        // true; if C is not among them, the flag is false.
        var usedCountMeasure = usedMeasures.Any(pc => pc.Id == countMeasureId);

        return (usedAttributes.Concat(usedMeasures.Where(pc => pc.Id != countMeasureId)).ToList(), usedCountMeasure);
    }

    /// <summary>
    /// An attribute is used when a query hierarchy or a member property names it and belongs to one
    /// of the pipeline's dimensions.
    /// </summary>
    static IEnumerable<PipelineCubeObjectIdentifier> UsedAttributes(this PipelineCubeObjectCollection pipelineObjects, QueryCubeObjectCollection queryObjects) =>
        pipelineObjects.Attributes.Where(pa => 
                queryObjects.Hierarchies.Any(qh => 
                    qh.AttributeName == pa.Name && 
                    pipelineObjects.DimensionNames.Contains(qh.DimensionName)) ||
                queryObjects.MemberProperties.Any(qp =>
                    qp.AttributeName == pa.Name && 
                    pipelineObjects.DimensionNames.Contains(qp.DimensionName))
            );

    public static IEnumerable<PipelineCubeObjectIdentifier> UsedMeasures(this PipelineCubeObjectCollection pipelineObjects, QueryCubeObjectCollection queryObjects)
    {
        // A query that names the pipeline's measure group uses every pipeline measure; with no
        // group, or a group the query doesn't name, only measures matched by name count.
        if(!pipelineObjects.MeasureGroup.Any(pmg => queryObjects.MeasureGroups.Any(qmg => qmg.MeasureGroupName == pmg.Name))) 
            return pipelineObjects.Measures.Where(pm => queryObjects.Measures.Any(qm => qm.MeasureName == pm.Name));

        return pipelineObjects.Measures;
    }

    public static bool IsNonAnalyticPipeline(this PipelineCubeObjectCollection pipelineObjects) =>
        pipelineObjects.Attributes.None() &&
        pipelineObjects.Measures.None() &&
        pipelineObjects.Dimensions.None() &&
        pipelineObjects.Hierarchies.None() &&
        pipelineObjects.MeasureGroup.None();
}
