/*
 * Copies a relationship from a source pipeline onto a target pipeline. CopyToPipeline hydrates the
 * relationship to find its primary-key side and decides which pipeline the copy's key refers to.
 * It then branches on whether the relationship is a cube or a flexible one. Both branches add a
 * new relationship with a fresh RelationshipId to the target. Cube mappings are rebuilt one by
 * one, and flexible clause trees are copied by the injected clause copier.
 */
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Filter;

namespace ObmeDor.Core.DomainModel.Pipelines {
	public class RelationshipCopier : IRelationshipCopier {
		public RelationshipCopier(IRelationshipClauseCopier relationshipClauseCopier, IPipelineReferenceStateFactory pipelineReferenceStateFactory,
			IRelationshipHydrater relationshipHydrater, IPipelineReferenceFactory pipelineReferenceFactory) {
			this.relationshipClauseCopier = relationshipClauseCopier;
			this.pipelineReferenceStateFactory = pipelineReferenceStateFactory;
			this.relationshipHydrater = relationshipHydrater;
			this.pipelineReferenceFactory = pipelineReferenceFactory;
		}

		public void CopyToPipeline(IPipelineReference sourcePipelineReference, IPipeline targetPipeline, IRelationshipState relationshipState) {
			// The hydrater gets a judge built from the source pipeline's id and the reference
			// factory; only PrimaryKeyReference is used from its result.
			var primaryKeyReference = relationshipHydrater.Hydrate(relationshipState, new IsParentPipelineJudge(sourcePipelineReference.Id), pipelineReferenceFactory).PrimaryKeyReference;
			var primaryKeyState = GetPrimaryKey(sourcePipelineReference, primaryKeyReference, targetPipeline);
			// Switch runs exactly one of the two lambdas, matching the relationship's kind, and
			// each adds the copy to the target.
			relationshipState.Switch(cubeRelationshipState => CopyCubeRelationship(cubeRelationshipState, primaryKeyState, targetPipeline),
				flexibleRelationshipState => CopyFlexibleRelationship(flexibleRelationshipState, primaryKeyState, targetPipeline)
			);
		}

		/// <summary>
		/// Handles a self-referencing relationship. If the primary key is the source pipeline
		/// itself, the copy's key points at the target pipeline instead. For example, a
		/// relationship on pipeline A keyed to A becomes, when copied to B, keyed to B. A key on
		/// any other pipeline keeps that reference.
		/// </summary>
		private IPipelineReferenceState GetPrimaryKey(IPipelineReference source, IPipelineReference primaryKey, IPipeline targetPipeline) {
			if (primaryKey.Equals(source)) {
				return pipelineReferenceStateFactory.CreateReferenceState(targetPipeline);
			}
			return pipelineReferenceStateFactory.CreateReferenceState(primaryKey);
		}

		private static void CopyCubeRelationship(ICubeRelationshipState cubeRelationshipState, IPipelineReferenceState key, IPipeline target) {
			// Name goes through a null-conditional Clone, so a null name stays null in the copy.
			// The other detection and cardinality fields are passed through as they are.
			target.AddCubeRelationship(new CubeRelationshipState(
				RelationshipId.CreateNew(),
				cubeRelationshipState.Name?.Clone(),
				cubeRelationshipState.Description.Clone(),
				key,
				cubeRelationshipState.Mappings.Select(GetMappingFromSourcePipelineRelationshipMapping),
				cubeRelationshipState.DetectionOrigin,
				cubeRelationshipState.DetectionScore,
				cubeRelationshipState.HistoryRevisionInferenceColumn,
				cubeRelationshipState.IsActive,
				cubeRelationshipState.Cardinality,
				cubeRelationshipState.IsAttributeRelationship));
		}

		/// <summary>
		/// Reuses the mapping's foreign key and original source mapping. The primary key is rebuilt
		/// as a new RemoteColumnReference from its column id, name and database name.
		/// </summary>
		private static ICubeRelationshipMapping GetMappingFromSourcePipelineRelationshipMapping(ICubeRelationshipMapping mapping) {
			var primaryKey = mapping.PrimaryKey;
			return new RelationshipMapping(mapping.ForeignKey, new RemoteColumnReference(primaryKey.ColumnId, primaryKey.Name, primaryKey.DatabaseName), mapping.OriginalSourceColumnMapping);
		}

		/// <summary>
		/// Detection origin and score are kept. The clause tree is copied so that the new
		/// relationship's groups and clauses carry new ids.
		/// </summary>
		private void CopyFlexibleRelationship(IFlexibleRelationshipState flexibleRelationshipState, IPipelineReferenceState key, IPipeline target) {
			target.AddFlexibleRelationship(new FlexibleRelationshipState(
				RelationshipId.CreateNew(),
				flexibleRelationshipState.Name?.Clone(),
				flexibleRelationshipState.Description.Clone(),
				key,
				relationshipClauseCopier.CopyClauseGroup(flexibleRelationshipState.RootClauseGroup),
				flexibleRelationshipState.DetectionOrigin,
				flexibleRelationshipState.DetectionScore));
		}

		private readonly IRelationshipClauseCopier relationshipClauseCopier;
		private readonly IPipelineReferenceStateFactory pipelineReferenceStateFactory;
		private readonly IRelationshipHydrater relationshipHydrater;
		private readonly IPipelineReferenceFactory pipelineReferenceFactory;
	}
}
