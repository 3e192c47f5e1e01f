/*
 * Removes one mapping from a cube relationship of the pipeline, with both identified by Guid.
 * Execute, run inside the validation runner, looks up the first cube relationship whose id matches
 * RelationshipId. If one exists the mapping is removed from it; otherwise a debug message names
 * the relationship id, pipeline name and pipeline id. Revert has no effect.
 */
using System;
using Serilog;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UICommon.Validation;
using Pelvazo.Primitives;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

public class RelationshipDeleteMappingCommand : ICommand
{
    private readonly IPipeline pipeline;
    private readonly IValidationRunner validationRunner;
    private readonly ILogger logger;

    public RelationshipDeleteMappingCommand(IPipeline pipeline, IValidationRunner validationRunner, ILogger logger)
    {
        this.pipeline = pipeline;
        this.validationRunner = validationRunner;
        this.logger = logger;
    }

    public Guid MappingId { get; set; }

    public Guid RelationshipId { get; set; }

    public void Execute() => validationRunner.RunAndValidate(() =>
        Relationship.Do(
            r => r.RemoveMapping(MappingId),
            LogRelationshipNotFound));

    public void Revert()
    {
    }

    /// <summary>
    /// Re-evaluated on every access. The id is cast through IRelationship and TypedGuid so it can
    /// be compared as a plain Guid.
    /// </summary>
    private Maybe<ICubeRelationship> Relationship => Maybe.FirstOrNone(pipeline.CubeRelationships,
        r => (Guid)(TypedGuid)((IRelationship)r).Id == RelationshipId);

    private void LogRelationshipNotFound() => logger.Debug(
        "Relationship {RelationshipId} not found on pipeline {PipelineName} ({PipelineId})",
        RelationshipId,
        pipeline.Name.Display.DefaultCultureValue,
        pipeline.Id);
}
