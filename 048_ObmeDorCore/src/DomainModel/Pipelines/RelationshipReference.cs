/*
 * Tracks a relationship held by a provider reference and keeps a stored snapshot of it current.
 * Each Resolve gets a state provider, looks the relationship up through the resolver, and on
 * success writes the resolved id and a fresh last-known state back into the shared state before
 * hydrating a live relationship. RelationshipId, CurrentState, PrimaryKeyReference and IsValid all
 * run Resolve first.
 */
namespace ObmeDor.Core.DomainModel.Pipelines
{
	public class RelationshipReference : IRelationshipReference
	{
		private IRelationshipReferenceState _relationshipReferenceState;
		private readonly IRelationshipHydrater _relationshipHydrater;
		private readonly ILastKnownRelationshipStateGenerator _lastKnownRelationshipStateGenerator;
		private readonly IPipelineReferenceFactory _pipelineReferenceFactory;
		private readonly IIsParentPipelineJudge _isParentPipelineJudge;
		private readonly RelationshipReferenceResolver _relationshipReferenceResolver;

		public RelationshipReference(IRelationshipReferenceState state,
			IRelationshipHydrater relationshipHydrater,
			ILastKnownRelationshipStateGenerator lastKnownRelationshipStateGenerator,
			IPipelineReferenceFactory pipelineReferenceFactory,
			IRelationshipProviderReference relationshipProviderReference,
			IIsParentPipelineJudge isParentPipelineJudge,
			RelationshipReferenceResolver relationshipReferenceResolver)
		{
			_relationshipReferenceState = state;
			_relationshipHydrater = relationshipHydrater;
			_lastKnownRelationshipStateGenerator = lastKnownRelationshipStateGenerator;
			_pipelineReferenceFactory = pipelineReferenceFactory;
			_isParentPipelineJudge = isParentPipelineJudge;
			_relationshipReferenceResolver = relationshipReferenceResolver;
			RelationshipProviderReference = relationshipProviderReference;
		}

		public RelationshipId RelationshipId
		{
			get
			{
				Resolve();
				return _relationshipReferenceState.RelationshipId;
			}
			// Writes straight into the state. The next successful Resolve replaces it with the
			// resolved relationship's id.
			set => _relationshipReferenceState.RelationshipId = value;
		}

		#region IRelationshipReference implementation

		public ILastKnownRelationshipState CurrentState
		{
			get
			{
				Resolve();
				return _relationshipReferenceState.LastKnownState;
			}
		}

		/// <summary>
		/// Reads the stored snapshot without resolving, so it may be stale but never triggers
		/// lookups or state writes.
		/// </summary>
		public ILastKnownRelationshipState LastKnownState => _relationshipReferenceState.LastKnownState;

		/// <summary>
		/// Runs a full resolve and hydrate, which updates the stored snapshot as a side effect.
		/// </summary>
		public bool IsValid => Resolve() != null;

		public IRelationshipProviderReference RelationshipProviderReference { get; }

		public IRelationship? Resolve()
		{
			IRelationshipStateProvider relationshipStateProvider = RelationshipProviderReference.Resolve();
			var relationshipState = _relationshipReferenceResolver.ResolveRelationshipReference(_relationshipReferenceState, relationshipStateProvider, _pipelineReferenceFactory);

			if (relationshipState != null)
			{
				_relationshipReferenceState.RelationshipId = relationshipState.Id;
				_relationshipReferenceState.LastKnownState = _lastKnownRelationshipStateGenerator.GenerateLastKnownState(relationshipState, _isParentPipelineJudge, _pipelineReferenceFactory);
				return _relationshipHydrater.Hydrate(relationshipState, _isParentPipelineJudge, _pipelineReferenceFactory);
			}

			// A failed lookup leaves the stored id and last-known state as they were, so the
			// getters above return the previous values.
			return null;
		}

		public IPipelineReference PrimaryKeyReference
		{
			get
			{
				Resolve();
				// Builds the reference from the snapshot's primary key, which Resolve has just
				// refreshed if the lookup succeeded.
				return _pipelineReferenceFactory.CreatePipelineReference(_relationshipReferenceState.LastKnownState.PrimaryKey);
			}
		}

		#endregion
	}
}
