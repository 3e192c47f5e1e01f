/*
 * Builds the warehouse table schema a pipeline ends with by passing its schema through three
 * transforms in a fixed order: history relationships, then composite keys, then the final schema
 * transform. Each stage takes the previous stage's result, so reordering the calls changes what
 * the final transform receives. Both public paths share the first two stages and differ only in
 * the last call.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Transforms;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Relational;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps;

/// <summary>
/// Registered with Autofac as IFinalSchemaProvider, with a new instance for each dependency that
/// resolves it.
/// </summary>
[InstancePerDependency(As = new[] { typeof(IFinalSchemaProvider) })]
public class FinalSchemaProvider : IFinalSchemaProvider
{
    private readonly IHistoryRelationshipSchemaTransform _historyRelationshipSchemaTransform;
    private readonly ICompositeKeysTransform             _compositeKeysTransform;
    private readonly IFinalSchemaTransform               _finalSchemaTransform;

    public FinalSchemaProvider(IHistoryRelationshipSchemaTransform historyRelationshipSchemaTransform, ICompositeKeysTransform compositeKeysTransform, IFinalSchemaTransform finalSchemaTransform)
    {
        _historyRelationshipSchemaTransform = historyRelationshipSchemaTransform;
        _compositeKeysTransform             = compositeKeysTransform;
        _finalSchemaTransform               = finalSchemaTransform;
    }
        
    public WarehouseTableSchema GetFinalSchema(IPipeline pipeline, ModelProcessOptions modelProcessOptions)
    {
        // Starts from the pipeline's own schema instead of one the caller supplies.
        return GetFinalSchema(pipeline, pipeline.Schema, modelProcessOptions);
    }

    public WarehouseTableSchema GetFinalSchema(IPipeline pipeline, IPipelineTableSchema pipelineSchema, ModelProcessOptions modelProcessOptions)
    {
        IPipelineTableSchema unmutedSchema            = _historyRelationshipSchemaTransform.GetSchema(pipeline, pipelineSchema);
        IPipelineTableSchema unmutedCompositeSchema        = _compositeKeysTransform.GetSchema(pipeline, unmutedSchema);
        var outputTableSchema         = _finalSchemaTransform.GetSchema(pipeline, unmutedCompositeSchema, modelProcessOptions);

        return outputTableSchema;
    }

    public IReadOnlyList<WarehouseTableColumn> GetFinalSchemaColumns(IPipeline pipeline, IPipelineTableSchema pipelineSchema)
    {
        IPipelineTableSchema unmutedSchema            = _historyRelationshipSchemaTransform.GetSchema(pipeline, pipelineSchema);
        IPipelineTableSchema unmutedCompositeSchema        = _compositeKeysTransform.GetSchema(pipeline, unmutedSchema);
        // Same first two stages as GetFinalSchema, but only the column list is requested and no
        // process options are passed; keep both chains aligned when adding or moving a stage.
        var outputTableSchemaColumns  = _finalSchemaTransform.GetSchemaColumns(pipeline, unmutedCompositeSchema);

        return outputTableSchemaColumns;
    }
}
