/*
 * Extension methods that give a pipeline's tabular table name and decide whether the pipeline
 * takes part in the tabular model and whether its table is hidden.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.Analytics.TabularModel
{
    public static class PipelineTableExtensions
    {
        public static string GetTabularTableName(this IPipeline sourcePipeline)
        {
            // The table name is the database part of the derived pipeline name.
            return sourcePipeline.DerivedPipelineName.Database.Value;
        }

        public static bool IsPipelineForTabular(this IPipeline pipeline)
        {
            return pipeline.Analytics.DimensionEnabled || pipeline.Analytics.MeasureGroupEnabled;
        }

        public static bool IsTableHidden(this IPipeline pipeline, IReadOnlyList<ICubeRelationship> incomingRelationships)
        {
            // True only when no outgoing relationship is for tabular and every incoming one
            // generates a role-playing relationship. An empty incoming list counts as true.
            return pipeline.CubeRelationships.None(r => r.IsRelationshipForTabular(pipeline))
                   && incomingRelationships.All(r => r.ShouldGenerateRolePlayingRelationship(pipeline));
        }
    }
}
