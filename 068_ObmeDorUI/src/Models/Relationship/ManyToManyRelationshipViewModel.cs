/*
 * Adapts a many-to-many relationship for editing. Name, description and the two linked pipelines
 * are read straight from the wrapped relationship. Setting either pipeline id does not touch the
 * relationship directly: the change goes through the updater, together with the owning pipeline
 * and this relationship's id.
 */
namespace ObmeDor.UI.Models.Relationship
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Text;
    using global::Pelvazo;
    using global::GarmeFen.Core.Localization;
    using global::Pelvazo.Collections;
    using global::ObmeDor.Core.DomainModel;
    using global::ObmeDor.Core.DomainModel.Pipelines;
    using global::ObmeDor.UI.Commands.Pipeline;
    using global::Pelvazo.Primitives;

    public class ManyToManyRelationshipViewModel : IManyToManyRelationshipViewModel, IRelationshipViewModel
    {
        private readonly IManyToManyRelationship relationship;

        private readonly IPipeline pipeline;

        private readonly IManyToManyPipelineUpdater manyToManyPipelineUpdater;

        public ManyToManyRelationshipViewModel(
            IManyToManyRelationship relationship,
            IPipeline pipeline,
            IManyToManyPipelineUpdater manyToManyPipelineUpdater)
        {
            this.relationship = relationship;
            this.pipeline = pipeline;
            this.manyToManyPipelineUpdater = manyToManyPipelineUpdater;
        }

        /// <summary>
        /// The relationship id is cast explicitly to TypedGuid, which then converts to the Guid
        /// this property returns.
        /// </summary>
        public Guid Id => (TypedGuid)relationship.Id;

        public string Name
        {
            get => relationship.Name.DefaultCultureValue;

            // A new LocalizableString built from the value replaces the old one, whereas the
            // Description setter updates the existing object in place.
            set => relationship.Name = new LocalizableString(value);
        }

        public string Description
        {
            get => relationship.Description.DefaultCultureValue;

            set => relationship.Description.SetDefaultCultureValue(value);
        }

        public RelationshipType Kind
        {
            get => RelationshipType.ManyToMany;

            // The assigned value is discarded, so Kind always reads back as ManyToMany.
            set => _ = value;
        }

        public Maybe<Guid> RelationToBridgePipelineId
        {
            // Empty when no relation-to-bridge pipeline is set; otherwise the reference is
            // resolved to read its id.
            get => relationship.RelationToBridge.Select(relation => ((TypedGuid)relation.Resolve().Id).Value);

            // An empty Maybe throws ArgumentException before the updater is called, so clearing
            // the link is not possible through this setter.
            set => manyToManyPipelineUpdater.UpdateRelationToBridgePipeline(
                pipeline,
                relationship.Id,
                new DomainObjectId(value.Or(() => throw new ArgumentException("RelationToBridgePipelineId"))));
        }

        public Maybe<string> RelationToBridgePipelineName
            => relationship.RelationToBridge.Select(relation => relation.Resolve().Name.Display.DefaultCultureValue);

        public Maybe<Guid> BridgePipelineId
        {
            // Follows the same pattern as the relation-to-bridge members: empty when unset,
            // otherwise resolved to its id or display name.
            get => relationship.Bridge.Select(bridge => ((TypedGuid)bridge.Resolve().Id).Value);

            set => manyToManyPipelineUpdater.UpdateBridgePipeline(
                pipeline,
                relationship.Id,
                new DomainObjectId(value.Or(() => throw new ArgumentException("BridgePipelineId"))));
        }

        public Maybe<string> BridgePipelineName
            => relationship.Bridge.Select(bridge => bridge.Resolve().Name.Display.DefaultCultureValue);
    }
}
