/*
 * Refers to a relationship provider that lives on another pipeline, stored as reference state.
 * Nothing is cached. Id, Name, Schema and Resolve each build a new pipeline reference through the
 * factory, and Schema and Resolve also resolve the pipeline, so every access reflects that
 * pipeline's current state.
 */
using ObmeDor.Core.DomainModel.Parameters;

namespace ObmeDor.Core.DomainModel.Pipelines
{
	public class RelationshipProviderReference : IRemoteRelationshipProviderReference
	{
		private IRelationshipProviderReferenceState _reference;
		private readonly IPipelineReferenceFactory _pipelineReferenceFactory;

		public RelationshipProviderReference(IRelationshipProviderReferenceState reference, IPipelineReferenceFactory pipelineReferenceFactory)
		{
			_reference = reference;
			_pipelineReferenceFactory = pipelineReferenceFactory;
		}

		private IPipelineReference PipelineReference => _pipelineReferenceFactory.CreatePipelineReference(_reference.ReferenceState);

		public IRelationshipStateProvider Resolve()
		{
			IPipeline pipeline = PipelineReference.Resolve();
			return new RelationshipStateProvider(pipeline.State.CubeRelationshipsState, pipeline.State.FlexibleRelationshipsState);
		}

		/// <summary>
		/// Looks up the parameters of the freshly resolved pipeline and wraps them in a new
		/// ParameterResolver.
		/// </summary>
		public IParameterResolver CreateParameterResolver(IPipelineParametersProvider pipelineParametersProvider)
		{
			return new ParameterResolver(pipelineParametersProvider.ParametersFor(PipelineReference.Resolve()));
		}

		#region IRelationshipProviderReference implementation

		public DomainObjectId Id => PipelineReference.Id;

		public string Name => PipelineReference.Name;

		public Results.IPipelineTableSchema Schema => PipelineReference.Resolve().Schema;

		/// <summary>
		/// Both overloads compare through Id, which goes through the factory again on each call.
		/// </summary>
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
