/*
 * Builds the tabular hierarchies for one table from the pipeline's hierarchy analytics. A
 * hierarchy is dropped whole when any of its level attributes is missing from the schema, so level
 * generation can index the schema without a null check.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Ssas.Tabular.DomainModels;
using Pelvazo.Primitives;

#pragma warning disable SA1201

namespace ObmeDor.Ssas.Tabular.ModelGeneration
{
    /// <summary>
    /// generates hierarchies for dimension table
    /// </summary>
    public static class HierarchyGenerator
    {
        public static IReadOnlyList<ModellerHierarchy> GenerateHierarchies(IPipeline pipeline, IPipelineTableSchema pipelineSchema)
        {
            // A hierarchy with no levels passes All and is kept with an empty level list.
            return pipeline.Hierarchies()
                .Where(h => h.Levels.All(l => pipelineSchema[l.AttributeId] != null))
                .Select(h => new ModellerHierarchy(h.Name.Value, h.Description.Value, h.Id, GenerateLevels(h, pipelineSchema))).ToList();
        }

        private static IReadOnlyList<ModellerHierarchyLevel> GenerateLevels(
            IHierarchyAnalytics hierarchy, IPipelineTableSchema schema)
        {
            // The ordinal is the zero-based position in Levels, so the first level gets 0 and the
            // third gets 2.
            return hierarchy.Levels.Select((hierarchyLevel, ordinal) => new ModellerHierarchyLevel(
                schema[hierarchyLevel.AttributeId].Name.Display.Value, ordinal)).ToList();
        }
    }
}
