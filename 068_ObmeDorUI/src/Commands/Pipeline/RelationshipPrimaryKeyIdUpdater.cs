/*
 * Points a cube or flexible relationship at a new primary-key pipeline. The relationship state is
 * found by id across both lists, and its primary-key reference is replaced with a reference state
 * built from the pipeline the provider loads. For cube relationships only, default mappings are
 * then reapplied and a default revision inference column is set if none exists. Flexible
 * relationships get no further change.
 */
using System.Linq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.UI.Helper;

namespace ObmeDor.UI.Commands.Pipeline;

public class RelationshipPrimaryKeyIdUpdater : IRelationshipPrimaryKeyIdUpdater
{
    private readonly IPipelineProvider _pipelineProvider;

    private readonly ISetDefaultRelationshipMappingsUpdater _setDefaultRelationshipMappingsUpdater;

    private readonly IPipelineReferenceStateFactory _pipelineReferenceStateFactory;

    private readonly IDefaultRevisionInferenceColumnSetter _defaultRevisionInferenceColumnSetter;

    public RelationshipPrimaryKeyIdUpdater(
        IPipelineProvider pipelineProvider,
        ISetDefaultRelationshipMappingsUpdater setDefaultRelationshipMappingsUpdater,
        IPipelineReferenceStateFactory pipelineReferenceStateFactory,
        IDefaultRevisionInferenceColumnSetter defaultRevisionInferenceColumnSetter)
    {
        _pipelineProvider = pipelineProvider;
        _setDefaultRelationshipMappingsUpdater = setDefaultRelationshipMappingsUpdater;
        _pipelineReferenceStateFactory = pipelineReferenceStateFactory;
        _defaultRevisionInferenceColumnSetter = defaultRevisionInferenceColumnSetter;
    }

    public void UpdatePrimaryKeyPipeline(
        IPipeline pipeline,
        RelationshipId relationshipId,
        DomainObjectId primaryKeyId)
    {
        // Cube states are searched before flexible states. First takes the first id match and
        // throws if neither list contains the id.
        IRelationshipState relationshipState =
            pipeline.State.CubeRelationshipsState.CubeRelationshipStates
                .Concat<IRelationshipState>(pipeline.State.FlexibleRelationshipsState.FlexibleRelationshipStates)
                .First(r => r.Id == relationshipId);

        relationshipState.PrimaryKeyReferenceState =
            _pipelineReferenceStateFactory.CreateReferenceState(_pipelineProvider.FindPipelineById(primaryKeyId));

        // The relationship is looked up again through AllRelationships to get the domain object
        // whose Switch tells cube from flexible. The flexible branch does nothing.
        pipeline
            .AllRelationships
            .First(r => r.Id == relationshipId)
            .Switch(
                cube =>
                {
                    UpdateCubeRelationshipDefaultMapping(pipeline, cube);
                },
                flexible => { });
    }

    private void UpdateCubeRelationshipDefaultMapping(
        IPipeline pipeline,
        ICubeRelationship relationship)
    {
        // Default mappings are applied first. The revision inference column is then filled only
        // when empty, so a column already chosen stays after a primary-key change.
        _setDefaultRelationshipMappingsUpdater.Update(pipeline, relationship);
        _defaultRevisionInferenceColumnSetter.SetRevisionInferenceColumnIfEmpty(pipeline, relationship);
    }
}
