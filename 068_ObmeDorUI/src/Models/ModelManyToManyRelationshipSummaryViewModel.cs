/*
 * Presents a many-to-many relationship owned by a pipeline as a summary row. The bridge and the
 * relation-to-bridge are optional, so their ids and names come back as Maybe values projected from
 * them. The linked pipeline is resolved again on each read rather than stored.
 */
using ObmeDor.UI.Models.Relationship;
using System;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.UI.Models
{
    public class ModelManyToManyRelationshipSummaryViewModel : IModelRelationshipSummaryViewModel
    {
        private readonly IManyToManyRelationship relationship;
        private readonly IPipeline pipeline;

        public ModelManyToManyRelationshipSummaryViewModel(IManyToManyRelationship relationship, IPipeline pipeline)
        {
            this.relationship = relationship;
            this.pipeline = pipeline;
        }

        public Guid Id => relationship.Id;

        public string Name => relationship.Name.DefaultCultureValue;
        public string Description => relationship.Description.DefaultCultureValue;

        public RelationshipType Kind => RelationshipType.ManyToMany;

        public Maybe<Guid> RelationToBridgePipelineId
        {
            get
            {
                // The resolved value is cast to IPipeline to reach its Id, and a value of another
                // type throws InvalidCastException.
                return relationship.RelationToBridge.Select(relation => ((IPipeline) relation.Resolve()).Id.Value);
            }
        }

        public Maybe<string> RelationToBridgePipelineName
        {
            get
            {
                // The name is read from the resolved value directly, without the cast that the id
                // needs.
                return relationship.RelationToBridge.Select(relation => relation.Resolve().Name.Display.DefaultCultureValue);
            }
        }

        public Maybe<Guid> BridgePipelineId
        {
            get
            {
                return relationship.Bridge.Select(bridge => ((IPipeline) bridge.Resolve()).Id.Value);
            }
        }

        public Maybe<string> BridgePipelineName
        {
            get
            {
                return relationship.Bridge.Select(bridge => bridge.Resolve().Name.Display.DefaultCultureValue);
            }
        }

        /// <summary>
        /// The from side is always the owning pipeline passed to the constructor.
        /// </summary>
        public string FromPipelineName => pipeline.Name.Display.DefaultCultureValue;

        public Guid FromPipelineId => pipeline.Id.Value;
    }
}
