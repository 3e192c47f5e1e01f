/*
 * Carries the pipeline id and relationship id for a relationship change. The model resource id is
 * passed to the ModelEvent base.
 */
using System;
using ObmeDor.UI.Controllers.Helper;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using Pelvazo.Attributes;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class RelationshipChangedEvent : ModelEvent
{
	public RelationshipChangedEvent(Guid modelResourceId, DomainObjectId pipelineId, RelationshipId relationshipId) : base(modelResourceId)
	{
		PipelineId = pipelineId;
		RelationshipId = relationshipId;
	}

	/// <summary>
	/// Both ids are assigned only in the constructor.
	/// </summary>
	public DomainObjectId PipelineId { get; private set; }

	public RelationshipId RelationshipId { get; private set; }
}
