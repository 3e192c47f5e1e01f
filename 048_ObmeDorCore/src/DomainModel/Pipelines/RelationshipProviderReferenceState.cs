/*
 * Holds the pipeline reference that a relationship provider points to.
 */
namespace ObmeDor.Core.DomainModel.Pipelines 
{

	public class RelationshipProviderReferenceState : IRelationshipProviderReferenceState
	{
		#region Constructors

		public RelationshipProviderReferenceState(IPipelineReferenceState pipelineReferenceState)
		{
			ReferenceState = pipelineReferenceState;
		}

		#endregion

		#region Properties

		public IPipelineReferenceState ReferenceState { get; }

		#endregion

		#region Methods

		/// <summary>
		/// Two references count as equal when their Ids match under ==, whatever their other values
		/// are.
		/// </summary>
		public bool IdEquals(IPipelineReferenceState pipelineReference) => ReferenceState.Id == pipelineReference.Id;

		#endregion
	}
}
