/*
 * Refers to a relationship provider held directly in memory. It captures a pipeline's id, display
 * name and both relationship states at construction and serves them without any further lookup.
 * Resolve wraps the captured cube and flexible states in a new RelationshipStateProvider on each
 * call.
 */
using ObmeDor.Core.DomainModel.Parameters;

namespace ObmeDor.Core.DomainModel.Pipelines
{
	public class InstanceRelationshipProviderReference : ILocalRelationshipProviderReference
	{
		private readonly ICubeRelationshipsState _cubeRelationships;
		private readonly IFlexibleRelationshipsState _flexibleRelationships;

		public InstanceRelationshipProviderReference(DomainObjectId pipelineId, string pipelineName, ICubeRelationshipsState cubeRelationships, IFlexibleRelationshipsState flexibleRelationships)
		{
			_cubeRelationships = cubeRelationships;
			_flexibleRelationships = flexibleRelationships;
			Id = pipelineId;
			Name = pipelineName;
		}

		/// <summary>
		/// A null pipeline yields a null id, name and states. A non-null pipeline must have a
		/// non-null Name, since only Display is null-checked.
		/// </summary>
		public InstanceRelationshipProviderReference(IPipelineState pipeline) : this(pipeline?.Id, pipeline?.Name.Display?.DefaultCultureValue, pipeline?.CubeRelationshipsState, pipeline?.FlexibleRelationshipsState)
		{
		}

		public IRelationshipStateProvider Resolve()
		{
			return new RelationshipStateProvider(_cubeRelationships, _flexibleRelationships);
		}

		#region IRelationshipProviderReference implementation

		public DomainObjectId Id { get; }

		public string Name { get; }

		public bool IdEquals(IPipelineReference pipelineReference)
		{
			return Id.Equals(pipelineReference.Id);
		}

		public bool IdEquals(IRelationshipProviderReference relationshipProviderReference)
		{
			return Id.Equals(relationshipProviderReference.Id);
		}

		#endregion
	}
}
