/*
 * Looks up pipeline columns and lookup settings by name. GetColumn first maps a database name in
 * the loader's source schema to the pipeline column with the same id. Failing that, it tries the
 * pipeline schema by database name, then by display name. GetLookups first resolves the named
 * column in the target pipeline. It then keeps only the lookup settings from the pipeline's steps
 * that point at that target and whose lookup column resolves to that column's id. The class holds
 * no state and is registered as a single instance.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.Relational;
using Pelvazo.Utilities;

namespace ObmeDor.ModelUpdating;

[SingleInstance(As = [typeof(IPipelineColumnSearch)])]
public class PipelineColumnSearch : IPipelineColumnSearch
{
    public IColumn? GetColumn(IPipeline pipeline, string columnName)
    {
        var pipelineSchema = pipeline.Schema;
        // A name found among the source columns wins, even if another pipeline column carries that
        // database or display name.
        return GetColumnBasedOnNameAtStartOfPipeline(pipeline, pipelineSchema, columnName) ??
               pipelineSchema.GetColumnByName(new DatabaseName(columnName)) ??
               pipelineSchema.GetColumnByName(new DisplayName(columnName));
    }

    public IColumn? GetSourceColumn(IPipeline pipeline, string columnName)
    {
        // Only database names in the loader's source schema are searched, and null is returned
        // when none matches.
        return pipeline.Loader.SourceSchema.GetColumnByName(new DatabaseName(columnName));
    }

    public IHydratedLookupSettings? GetLookup(IPipeline pipeline, IPipeline targetLookupPipeline, string lookupColumnName) =>
        GetLookups(pipeline, targetLookupPipeline, lookupColumnName).FirstOrDefault();

    public IEnumerable<IHydratedLookupSettings> GetLookups(
        IPipeline pipeline, IPipeline targetLookupPipeline, 
        string lookupColumnName) 
    {
        var lookupColumn = GetColumn(targetLookupPipeline, lookupColumnName);
        if (lookupColumn == null)
        {
            // A name that doesn't resolve in the target pipeline gives an empty result, not an
            // error.
            return [];
        }

        var lookupSettings = pipeline.Steps.SelectMany(s => s.LookupTransformSettings.ColumnSettings);
        var lookups = LookupsToTargetPipeline(targetLookupPipeline, lookupSettings).ToList();
        if (lookups.None())
        {
            return [];
        }
        var targetPipelineSchema = targetLookupPipeline.Schema;
        // A lookup column that doesn't resolve in the target schema yields a null id, so it never
        // equals the found column's id and is dropped.
        return lookups.Where(s => GetLookupColumnIdInSchema(s.LookupColumn, targetPipelineSchema) == lookupColumn.Id);
    }

    private static IEnumerable<IHydratedLookupSettings> LookupsToTargetPipeline(IPipeline targetLookupPipeline, IEnumerable<IHydratedLookupSettings> lookupSettings) =>
        lookupSettings.Where(l => LookupPointsToPipeline(l, targetLookupPipeline));

    /// <summary>
    /// Settings without a pipeline reference are skipped; any other reference is resolved and
    /// compared with Equals.
    /// </summary>
    private static bool LookupPointsToPipeline(IHydratedLookupSettings lookupSettings, IPipeline pipeline) =>
        HydratedLookupSettingsHelper.LookupPipelineReference(lookupSettings) is { } pipelineReference
        && pipelineReference.Resolve().Equals(pipeline);

    private static ColumnId? GetLookupColumnIdInSchema(IColumnReference lookupColumn, IPipelineTableSchema lookupPipelineSchema)
    {
        var columnInLookupPipeline= lookupColumn.Resolve(lookupPipelineSchema);
        return columnInLookupPipeline?.Id;
    }
    
    /// <summary>
    /// Safe applies the indexer only when a source column was found, so the result is null
    /// otherwise.
    /// </summary>
    private IColumn? GetColumnBasedOnNameAtStartOfPipeline(IPipeline pipeline, IPipelineTableSchema pipelineSchema, string aggregationColumnName) =>
        GetSourceColumn(pipeline, aggregationColumnName)
            .Safe(c => pipelineSchema[c.Id]);
}
