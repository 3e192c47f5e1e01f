/*
 * Finds which lookup columns of a pipeline read from lookup pipelines whose incremental load type
 * is AddOnly. FindColumnIdsFromPipeline first filters every step's lookup dependencies by their
 * incremental-load settings. It then builds pipelineId_columnId keys for all columns of those
 * add-only pipelines. Finally it keeps each lookup column setting whose own key, formed from the
 * pipeline reached by its lookup path, is among those keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using Pelvazo.Primitives;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

public class LookupColumnIdsFromAddOnlyPipelinesGenerator : ILookupColumnIdsFromAddOnlyPipelinesGenerator
{
    private readonly IProcessIncrementalLoadSettingsFactory _processIncrementalLoadSettingsFactory;
    private readonly ProcessOptions _processOptions;

    public LookupColumnIdsFromAddOnlyPipelinesGenerator(IProcessIncrementalLoadSettingsFactory processIncrementalLoadSettingsFactory, ProcessOptions processOptions)
    {
        _processIncrementalLoadSettingsFactory = processIncrementalLoadSettingsFactory;
        _processOptions = processOptions;
    }

    public HashSet<ColumnId> FindColumnIdsFromPipeline(IPipeline pipeline)
    {
        var lookupPipelinesReferences = pipeline.Steps.SelectMany(
            s => s.LookupTransformSettings.Dependencies.Where(d => _processIncrementalLoadSettingsFactory.CreateProcessIncrementalLoadSettings(d.Resolve(), _processOptions).IncrementalLoadType == ProcessIncrementalLoadType.AddOnly)).ToList();
        // With no add-only dependency no key can match, so the empty set is returned without
        // resolving any schemas.
        if (lookupPipelinesReferences.Any())
        {
            var addOnlyLookupPipelineColumns = lookupPipelinesReferences.Select(p => p.Resolve()).SelectMany(p => p.Schema.Columns.Select(c => GetPipelineColumnId(p.Id, c.Id)).ToHashSet(GetPipelineColumnHashSetKey));
            // Example: add-only pipeline P with columns A and B gives keys P_A and P_B. A setting
            // whose lookup path ends at P and reads column B builds P_B, matches, and contributes
            // B.
            var columnIds = pipeline.Steps
                .SelectMany(s => s.LookupTransformSettings.ColumnSettings.Select(c => GetPipelineColumnId(GetPipelineId(c), c.LookupColumn.ColumnId)).Where(
                    l => addOnlyLookupPipelineColumns.Contains(GetPipelineColumnHashSetKey(l))))
                .Select(l => l.LookupColumnId).ToHashSet();
            return columnIds;
        }

        return new HashSet<ColumnId>();
    }

    private static PipelineColumnLookupInfo GetPipelineColumnId(DomainObjectId pipelineId, ColumnId columnId)
    {
        return new PipelineColumnLookupInfo(pipelineId, columnId);
    }

    private static string GetPipelineColumnHashSetKey(PipelineColumnLookupInfo info)
    {
        // A null pipeline id yields an empty prefix, e.g. "_A".
        return info.PipelineId?.ToString() + "_" + (string)info.LookupColumnId;
    }

    private static DomainObjectId GetPipelineId(IHydratedLookupSettings settings)
    {
        return settings.LookupPath.Last().RelationshipReference.Resolve().PrimaryKeyReference.Resolve().Id;
    }

    private record PipelineColumnLookupInfo(DomainObjectId PipelineId, ColumnId LookupColumnId);
}
