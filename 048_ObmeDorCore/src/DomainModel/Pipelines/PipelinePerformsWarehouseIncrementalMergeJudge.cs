/*
 * Decides how a pipeline loads warehouse data from its derived materialization mode. Only a
 * Table-derived pipeline can merge incrementally or always full-load. View and TrackChanges answer
 * false to both questions, and an unrecognised mode throws ArgumentOutOfRangeException. For a
 * Table pipeline in Auto mode, the keys decide: having any keys means an incremental merge, and
 * having none means a full load. In any other mode, PerformWarehouseIncrementalLoad decides and
 * must hold a value. For Table pipelines the two methods always give opposite answers.
 */
using System;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;

namespace ObmeDor.Core.DomainModel.Pipelines
{
    [SingleInstance(As = new[] { typeof(IPipelinePerformsWarehouseIncrementalMergeJudge) })]
    public class PipelinePerformsWarehouseIncrementalMergeJudge : IPipelinePerformsWarehouseIncrementalMergeJudge
    {
        public bool PerformsWarehouseIncrementalMerge(IPipeline pipeline)
        {
            switch (pipeline.GetDerivedMaterializationMode())
            {
                case WarehouseMaterializationMode.Table:
                    // For example, an Auto Table pipeline with one key returns true. A non-Auto
                    // one returns the explicit flag.
                    return pipeline.MaterializationMode == PipelineMaterializationMode.Auto ? pipeline.Keys.Any() : pipeline.PerformWarehouseIncrementalLoad!.Value;
                case WarehouseMaterializationMode.View:
                    return false;
                case WarehouseMaterializationMode.TrackChanges:
                    return false;
                default:
                    throw new ArgumentOutOfRangeException(nameof(pipeline.GetDerivedMaterializationMode));
            }
        }

        public bool AlwaysFullLoadsWarehouseData(IPipeline pipeline)
        {
            switch (pipeline.GetDerivedMaterializationMode())
            {
                case WarehouseMaterializationMode.Table:
                    // This is the exact negation of the Table case in
                    // PerformsWarehouseIncrementalMerge, using the same inputs.
                    return pipeline.MaterializationMode == PipelineMaterializationMode.Auto ? pipeline.Keys.None() : !pipeline.PerformWarehouseIncrementalLoad!.Value;
                case WarehouseMaterializationMode.View:
                    return false;
                case WarehouseMaterializationMode.TrackChanges:
                    return false;
                default:
                    throw new ArgumentOutOfRangeException(nameof(pipeline.GetDerivedMaterializationMode));
            }
        }

    }
}
