/*
 * Adds a mapping with no columns to one cube relationship of the injected pipeline, and removes it
 * on revert. Both directions look the relationship up by RelationshipId inside the validation
 * runner. They act only if it is found and otherwise log a debug message.
 */
using System.Linq.Expressions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UICommon.Validation;
using Serilog;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

public class RelationshipAddMappingCommand : ICommand
{
    private readonly IValidationRunner _validationRunner;
    private readonly IPipeline _pipeline;
    private readonly ILogger _logger;

    public RelationshipAddMappingCommand(IValidationRunner validationRunner, IPipeline pipeline, ILogger logger)
    {
        _validationRunner = validationRunner;
        _pipeline = pipeline;
        _logger = logger;
    }

    public Guid MappingId { get; set; }
    public Guid RelationshipId { get; set; }

    public void Execute()
    {
        // Both column references are null objects; giving the mapping MappingId lets Revert remove
        // exactly this mapping.
        _validationRunner.RunAndValidate(() => Relationship.Do(r =>
            r.AddMapping(new RelationshipMapping(new NullLocalColumnReference(), new NullRemoteColumnReference(), MappingId, null)),
            LogRelationshipNotFound));
    }

    public void Revert()
    {
        _validationRunner.RunAndValidate(() => Relationship.Do(r =>
                r.RemoveMapping(MappingId),
            LogRelationshipNotFound));
    }

    /// <summary>
    /// Searched again on every access, so Execute and Revert each see the pipeline's current
    /// relationships; the first match wins.
    /// </summary>
    private Maybe<ICubeRelationship> Relationship 
        => _pipeline.CubeRelationships.FirstOrNone(r => r.Id == RelationshipId);

    private void LogRelationshipNotFound() => _logger.Debug("Relationship {RelationshipId} not found on pipeline {PipelineName} ({PipelineId})",
            RelationshipId, _pipeline.Name.Display.DefaultCultureValue, _pipeline.Id);
}
