/*
 * Decides whether a pipeline's warehouse output can hold more than one row per warehouse key, and
 * answers true (it can), false (it cannot) or null (unknown). The public method starts a recursive
 * walk that scans the steps from last to first for one that either creates duplicates or restores
 * uniqueness. Depending on that outcome, it then examines lookups, the loader and any source
 * pipeline. Lookup and source pipelines are judged by recursing into this same class, carrying an
 * immutable set of the pipelines on the current path, so a revisit throws a cyclic dependency
 * exception. Verdicts are stored per pipeline in a shared concurrent dictionary, and the injected
 * judges answer the uniqueness-enforcement, lookup-mapping and filter-column questions.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Dependencies;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.History;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.DomainModel.Validation.Transform;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Validation.Pipeline;

public class PipelineCanIntroduceDuplicatesJudge : IPipelineCanIntroduceDuplicatesJudge
{
    private readonly IPipelineEnforcesUniquenessJudge pipelineEnforcesUniquenessJudge;
    private readonly ILookupMappingsIntroduceDuplicatesJudge lookupMappingsIntroduceDuplicatesJudge;
    private readonly ILookupPipelinesBasedOnKeys lookupKeysJudge;
    private readonly IStepFilterColumnsHelper stepFilterColumns;
    private readonly Serilog.ILogger logger;

    /// <summary>
    /// Stores finished verdicts keyed by pipeline only, so a verdict reached on one path is reused
    /// whichever path reaches that pipeline later; a stored value can be null for an unknown
    /// verdict.
    /// </summary>
    private readonly ConcurrentDictionary<IPipeline, bool?> _cache
        = new();

    public PipelineCanIntroduceDuplicatesJudge(
        IPipelineEnforcesUniquenessJudge pipelineEnforcesUniquenessJudge,
        ILookupMappingsIntroduceDuplicatesJudge lookupMappingsIntroduceDuplicatesJudge,
        ILookupPipelinesBasedOnKeys lookupKeysJudge,
        IStepFilterColumnsHelper stepFilterColumns,
        Serilog.ILogger logger)
    {
        this.pipelineEnforcesUniquenessJudge = pipelineEnforcesUniquenessJudge;
        this.lookupMappingsIntroduceDuplicatesJudge = lookupMappingsIntroduceDuplicatesJudge;
        this.lookupKeysJudge = lookupKeysJudge;
        this.stepFilterColumns = stepFilterColumns;
        this.logger = logger;
    }

    public bool? PipelineCanIntroduceDuplicates(IPipeline pipeline)
    {
        // Top-level calls begin with an empty path; recursive calls go through the private
        // overload with the path already extended.
        return PipelineCanIntroduceDuplicates(pipeline, ImmutableHashSet<IPipeline>.Empty);
    }

    private bool? PipelineCanIntroduceDuplicates(
        IPipeline pipeline,
        IImmutableSet<IPipeline> visitedPipelines)
    {
        // The path check runs before the cache lookup, so a pipeline still being evaluated further
        // up the path throws instead of recursing forever; finished pipelines are not on the path
        // and come straight from the cache.
        if (visitedPipelines.Contains(pipeline))
        {
            throw new CyclicOrMissingDependencyException();
        }

        // The path is passed on unchanged here; the evaluation adds the current pipeline itself
        // just before it recurses into lookups or a source pipeline.
        return _cache.GetOrAdd(pipeline, p => CanIntroduceDuplicates(p, visitedPipelines));
    }

    private bool? CanIntroduceDuplicates(
        IPipeline pipeline,
        IImmutableSet<IPipeline> visitedPipelines)
    {
        // With no warehouse keys there is nothing to measure uniqueness against, so the verdict is
        // true before any step is looked at.
        if (pipeline.Keys.None())
        {
            logger.Debug("{Pipeline} loses uniqueness guarantee because there are no warehouse keys",
                pipeline.Name.Display.DefaultCultureValue);
            return true;
        }

        var potentialDuplicateTable = StepUniqueness(pipeline);
        switch (potentialDuplicateTable)
        {
            case PipelineStepUniqueness.StepsMakeItPossibleForDuplicates:
                logger.Debug("{Pipeline} loses uniqueness guarantee because of step types used",
                    pipeline.Name.Display.DefaultCultureValue);
                return true;
            // A late aggregate or history step restores uniqueness on the warehouse keys, so the
            // loader and source pipeline no longer matter; only lookups in that step or after it
            // can still add rows.
            case PipelineStepUniqueness.StepsMakeItUnique:
            {
                var canIntroduceDuplicates = LookupsCanIntroduceDuplicates(pipeline, visitedPipelines.Add(pipeline));
                if (canIntroduceDuplicates == true)
                {
                    logger.Debug(
                        "{Pipeline} loses uniqueness guarantee because lookups can introduce duplicates",
                        pipeline.Name.Display.DefaultCultureValue);
                    return true;
                }

                if (canIntroduceDuplicates == null)
                {
                    logger.Debug(
                        "{Pipeline} may lose uniqueness guarantee because it is unknown whether lookups " +
                        "can introduce duplicates", pipeline.Name.Display.DefaultCultureValue);
                    return null;
                }

                return false;
            }
            // No step decides the outcome, so every input is checked. An unknown lookup or source
            // verdict is logged but not returned at once, so a later check can still give a
            // certain true; the null is applied only at the end.
            case PipelineStepUniqueness.StepsDoNotDetermineUniqueness:
            {
                if (StagingTableHasNoKeys(pipeline))
                {
                    logger.Debug("{Pipeline} loses uniqueness guarantee because there are no staging keys",
                        pipeline.Name.Display.DefaultCultureValue);
                    return true;
                }

                var newVisitedPipelines = visitedPipelines.Add(pipeline);
                var lookupsCanIntroduceDuplicates =
                    LookupsCanIntroduceDuplicates(pipeline, newVisitedPipelines);
                if (lookupsCanIntroduceDuplicates == true)
                {
                    logger.Debug(
                        "{Pipeline} loses uniqueness guarantee because lookups can introduce duplicates",
                        pipeline.Name.Display.DefaultCultureValue);
                    return true;
                }

                if (lookupsCanIntroduceDuplicates == null)
                {
                    logger.Debug(
                        "{Pipeline} may lose uniqueness guarantee because it is unknown whether lookups " +
                        "can introduce duplicates", pipeline.Name.Display.DefaultCultureValue);
                }

                var sourcePipelineCanIntroduceDuplicates =
                    SourcePipelineCanIntroduceDuplicates(pipeline, newVisitedPipelines);
                if (sourcePipelineCanIntroduceDuplicates == true)
                {
                    logger.Debug(
                        "{Pipeline} loses uniqueness guarantee because " +
                        "the source pipeline isn't guaranteed to be unique",
                        pipeline.Name.Display.DefaultCultureValue);
                    return true;
                }

                if (sourcePipelineCanIntroduceDuplicates == null)
                {
                    logger.Debug(
                        "{Pipeline} may lose uniqueness guarantee because it's unknown whether " +
                        "the source pipeline is guaranteed to be unique",
                        pipeline.Name.Display.DefaultCultureValue);
                }

                // This is reached only when the lookups and the source pipeline gave no
                // certain duplicates. Loader kinds not listed, such as the warehouse-query loader,
                // are assumed to allow duplicates.
                if (SourceDataCanIntroduceDuplicates(pipeline))
                {
                    logger.Debug(
                        "{Pipeline} loses uniqueness guarantee because the source doesn't support keys",
                        pipeline.Name.Display.DefaultCultureValue);
                    return true;
                }

                if (WarehouseKeysDifferToStagingKeys(pipeline))
                {
                    logger.Debug(
                        "{Pipeline} loses uniqueness guarantee because the staging keys do not match the warehouse keys",
                        pipeline.Name.Display.DefaultCultureValue);
                    return true;
                }

                // Example: lookups false and source pipeline null, with loader and keys fine,
                // gives null; if both are false the result is false.
                return lookupsCanIntroduceDuplicates == null || sourcePipelineCanIntroduceDuplicates == null ? (bool?)null : false;
            }
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    private enum PipelineStepUniqueness
    {
        StepsMakeItUnique,
        StepsMakeItPossibleForDuplicates,
        StepsDoNotDetermineUniqueness
    }

    /// <summary>
    /// Walking in reverse means the step nearest the output wins, so an earlier duplicating step is
    /// hidden behind a later unique-making aggregate. For each step the duplicate test runs before
    /// the uniqueness test, so a history step that both lacks its reporting column in the keys and
    /// has its revision column in them counts as duplicating.
    /// </summary>
    private static PipelineStepUniqueness StepUniqueness(IPipeline pipeline)
    {
        foreach (var step in pipeline.Steps.Reverse())
        {
            if (AssumeStepIntroducesDuplicates(pipeline, step))
                return PipelineStepUniqueness.StepsMakeItPossibleForDuplicates;
            if (StepGuaranteesUniquenessToPriorSteps(pipeline, step))
                return PipelineStepUniqueness.StepsMakeItUnique;
        }

        return PipelineStepUniqueness.StepsDoNotDetermineUniqueness;
    }

    /// <summary>
    /// Only the first four loader kinds are checked for an empty key list; the pipeline loader and
    /// the last kind give false here and are handled by the source-pipeline and source-data checks
    /// instead.
    /// </summary>
    private static bool StagingTableHasNoKeys(IPipeline pipeline)
    {
        return pipeline.Loader.Match(
            dataSourceTableLoader => dataSourceTableLoader.Keys.None(),
            dataSourceQueryLoader => dataSourceQueryLoader.Keys.None(),
            dateSettingsLoader => dateSettingsLoader.Keys.None(),
            dataEntryLoader => dataEntryLoader.Keys.None(),
            _ => false,
            _ => false
        );
    }

    /// <summary>
    /// Every staging key that can still vary must also be a warehouse key, otherwise several
    /// staging rows can fall onto one warehouse key. The first four loader kinds compare the
    /// loader's own keys, and a pipeline loader compares the warehouse keys of the source pipeline
    /// it resolves.
    /// </summary>
    private bool WarehouseKeysDifferToStagingKeys(IPipeline pipeline)
    {
        var loader = pipeline.Loader;
        return loader.Match(
            dataSourceTableLoader =>
                StagingKeysMissingFromWarehouseKeys(loader.Keys),
            dataSourceQueryLoader =>
                StagingKeysMissingFromWarehouseKeys(loader.Keys),
            dateSettingsLoader =>
                StagingKeysMissingFromWarehouseKeys(loader.Keys),
            dataEntryLoader =>
                StagingKeysMissingFromWarehouseKeys(loader.Keys),
            pipelineLoader =>
            {
                // A missing or invalid source reference gives nothing to compare, so it is not
                // counted as a mismatch.
                if (pipelineLoader.SourcePipeline is not { IsValid: true } pipelineReference)
                    return false;
                var sourceKeys = pipelineReference.Resolve().Keys;
                return StagingKeysMissingFromWarehouseKeys(sourceKeys);
            },
            _ => false
        );

        // Staging key columns that some step's filter pins to a single value cannot tell rows
        // apart, so they are dropped first. Example: staging keys A, B, C with C filtered to one
        // value leaves A, B; warehouse keys A, D intersected with A, B leave A; 1 < 2 gives true.
        bool StagingKeysMissingFromWarehouseKeys(IReadOnlyList<ColumnId> sourceKeys)
        {
            var singleValueColumns = pipeline.Steps
                .Select(s => s.FilterSettings)
                .Where(f => f.HasSettings)
                .Select(f => f.RootClauseGroup)
                .SelectMany(stepFilterColumns.ColumnsFilteredToSingleValue)
                .Select(c => c.ColumnId)
                .NotNull();
            // Except also drops repeated staging keys, so the length below counts distinct
            // columns.
            var stagingKeys = sourceKeys.Except(singleValueColumns).ToArray();
            var warehouseKeys = pipeline.Keys.ToHashSet();
            warehouseKeys.IntersectWith(stagingKeys);
            return warehouseKeys.Count < stagingKeys.Length;
        }
    }

    private bool? SourcePipelineCanIntroduceDuplicates(IPipeline pipeline,
        IImmutableSet<IPipeline> visitedPipelines)
    {
        // Only a pipeline loader names a source pipeline; every other loader kind, and an invalid
        // reference, gives false.
        var sourcePipelineReference = pipeline.Loader.Match(
            dataSourceTableLoader => null,
            dataSourceQueryLoader => null,
            dateSettingsLoader => null,
            dataEntryLoader => null,
            pipelineLoader => pipelineLoader.SourcePipeline,
            warehouseQueryLoader => null
        );
        if (sourcePipelineReference is not { IsValid: true })
            return false;
        var sourcePipeline = sourcePipelineReference.Resolve();
        // A source pipeline that enforces uniqueness itself is accepted without recursing, which
        // also skips walking its own lookups and sources.
        if (pipelineEnforcesUniquenessJudge.WillEnforceUniqueness(sourcePipeline))
            return false;
        return PipelineCanIntroduceDuplicates(
            sourcePipeline, visitedPipelines);
    }

    /// <summary>
    /// Only the last loader kind gives true; for the other kinds the staging-key checks already
    /// cover the source.
    /// </summary>
    private static bool SourceDataCanIntroduceDuplicates(IPipeline pipeline)
    {
        return pipeline.Loader.Match(
            dataSourceTableLoader => false,
            dataSourceQueryLoader => false,
            dateSettingsLoader => false,
            dataEntryLoader => false,
            pipelineLoader => false,
            _ => true
        );
    }

    private bool? LookupsCanIntroduceDuplicates(IPipeline pipeline,
        IImmutableSet<IPipeline> visitedPipelines)
    {
        // Copied once because both passes below walk the same list.
        var lookupsToCheck =
            LookupsToCheck(pipeline)
                .ToArray();
        var sawNull = false;

        // Lookups not based on keys are checked first because they never recurse, so a certain
        // true can return before any lookup pipeline is evaluated. A true from either pass returns
        // at once; a null is remembered and returned only if no true turns up.
        foreach (var x in lookupsToCheck
                     .SelectMany(lookupKeysJudge.FindLookupPipelinesNotBasedOnKeys)
                     .Select(l => LookupNotBasedOnKeysCanIntroduceDuplicates(pipeline, l)))
        {
            if (x == true)
                return true;
            if (x == null)
                sawNull = true;
        }

        foreach (var x in from lookupSettings in lookupsToCheck
                 from lookupPipeline
                     in lookupKeysJudge.FindLookupPipelinesBasedOnKeys(lookupSettings)
                 select
                     LookupBasedOnKeysCanIntroduceDuplicates(pipeline, lookupPipeline, visitedPipelines))
        {
            if (x == true)
                return true;
            if (x == null)
                sawNull = true;
        }
        
        if (sawNull)
            return null;
        return false;
    }

    /// <summary>
    /// A pipeline that looks itself up has no verdict yet, so the answer is unknown rather than a
    /// recursion. Without join columns the join cannot be shown to match at most one row, so the
    /// answer is true; otherwise the mapping judge decides.
    /// </summary>
    private bool? LookupNotBasedOnKeysCanIntroduceDuplicates(IPipeline pipeline,
        (IPipeline lookupPipeline, Maybe<IReadOnlyList<IRemoteColumnReference>> joinColumns) lookup)
    {
        if (pipeline.Equals(lookup.lookupPipeline))
            return null;
        var joinColumns = lookup.joinColumns.OrNull();
        return joinColumns == null ||
               lookupMappingsIntroduceDuplicatesJudge.LookupMappingsIntroduceDuplicates(lookup.lookupPipeline,
                   joinColumns);
    }

    /// <summary>
    /// A lookup pipeline that enforces uniqueness gives false without recursion; any other is
    /// judged recursively along the extended path, so a lookup back into a pipeline already on that
    /// path throws.
    /// </summary>
    private bool? LookupBasedOnKeysCanIntroduceDuplicates(IPipeline pipeline, IPipeline lookupPipeline,
        IImmutableSet<IPipeline> visitedPipelines)
    {
        if (pipeline.Equals(lookupPipeline))
            return null;
        if (pipelineEnforcesUniquenessJudge.WillEnforceUniqueness(lookupPipeline))
            return false;
        return PipelineCanIntroduceDuplicates(lookupPipeline, visitedPipelines);
    }

    /// <summary>
    /// Collects lookup settings from the last step backwards, up to and including the step that
    /// guarantees uniqueness, mirroring the scan in StepUniqueness; rows from lookups before that
    /// step are made unique again by it. Meeting a duplicating step first gives an empty list.
    /// </summary>
    private static IReadOnlyList<IHydratedLookupSettings> LookupsToCheck(IPipeline pipeline)
    {
        List<IHydratedLookupSettings> lookups = [];
        foreach (var step in pipeline.Steps.Reverse())
        {
            if (AssumeStepIntroducesDuplicates(pipeline, step))
                return Array.Empty<IHydratedLookupSettings>();
            lookups.AddRange(step.LookupTransformSettings.ColumnSettings);
            if (StepGuaranteesUniquenessToPriorSteps(pipeline, step))
                break;
        }

        return lookups;
    }

    /// <summary>
    /// In the match order, the fourth and fifth step kinds are always assumed to add duplicates,
    /// unpivot and history steps add them only conditionally, and every other kind never does.
    /// </summary>
    private static bool AssumeStepIntroducesDuplicates(IPipeline pipeline, IStep step)
    {
        return step.Match(
            _ => false,
            _ => false,
            _ => false,
            _ => true,
            _ => true,
            _ => false,
            unpivotStep => PivotColumnMissingFromWarehouseKey(pipeline, unpivotStep),
            historyStep => HistoryReportingColumnMissingFromWarehouseKey(pipeline, historyStep),
            _ => false,
            _ => false,
            _ => false,
            _ => false
        );
    }
    
    /// <summary>
    /// An unpivot with several unpivot columns turns each input row into one row per column that
    /// differ in the pivot output column. For example, three unpivot columns give three rows
    /// sharing all other key values unless the pivot column is a warehouse key. A single unpivot
    /// column does not trigger this.
    /// </summary>
    private static bool PivotColumnMissingFromWarehouseKey(IPipeline pipeline, IUnpivotStep unpivotStep)
    {
        return unpivotStep.UnpivotSettings.UnpivotColumnSettings.Count() > 1 &&
               !pipeline.Keys.Contains(unpivotStep.UnpivotSettings.PivotColumnSettings.OutputColumnId);
    }

    /// <summary>
    /// Only aggregate and history steps can restore uniqueness; every other step kind gives false.
    /// </summary>
    private static bool StepGuaranteesUniquenessToPriorSteps(IPipeline pipeline, IStep step)
    {
        return step.Match(
            _ => false,
            _ => false,
            _ => false,
            _ => false,
            _ => false,
            aggregateStep => AllGroupColumnsIncludedInKeys(aggregateStep.AggregateSettings, pipeline.Keys),
            _ => false,
            historyStep => RevisionIdIncludedInKeys(historyStep, pipeline.Keys),
            _ => false,
            _ => false,
            _ => false,
            _ => false
        );
    }

    private static bool RevisionIdIncludedInKeys(IHistoryStep historyStep, IReadOnlyList<ColumnId> keys)
    {
        return keys.Contains(historyStep.HistorySettings.RevisionColumnSettings.OutputColumnId);
    }

    private static bool AllGroupColumnsIncludedInKeys(AggregateSettings aggregateSettings,
        IReadOnlyList<ColumnId> keys)
    {
        // When every group column is a key, each key value holds one aggregated row; with no group
        // columns All returns true, so such an aggregate also counts as guaranteeing uniqueness.
        return aggregateSettings.ColumnSettings
            .Where(c => c.ColumnAggregationType == ColumnAggregationType.Group)
            .All(s => keys.Contains(s.OutputColumnId));
    }

    private static bool HistoryReportingColumnMissingFromWarehouseKey(IPipeline pipeline,
        IHistoryStep historyStep)
    {
        // The first reporting kind never counts as duplicating; compensating and snapshotting
        // reporting give true when their column settings are absent or their output column is not
        // a warehouse key.
        return historyStep.ReportingSettings.Match(
            _ => false,
            compensatingSettings =>
            {
                var outputColumnSettings = compensatingSettings.CompensatingColumnSettings;
                return outputColumnSettings == null ||
                       !pipeline.Keys.Contains(outputColumnSettings.OutputColumnId);
            },
            snapshottingSettings =>
            {
                var outputColumnSettings = snapshottingSettings.SnapshotDateColumnSettings;
                return outputColumnSettings == null ||
                       !pipeline.Keys.Contains(outputColumnSettings.OutputColumnId);
            }
        );
    }
}
