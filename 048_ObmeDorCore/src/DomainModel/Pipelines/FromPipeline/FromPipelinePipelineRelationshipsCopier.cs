/*
 * Copies cube and flexible relationships from the pipeline that the target's loader reads from.
 * Relationships without a primary key reference are skipped. Each remaining one is hydrated with a
 * judge tied to the source pipeline's id, and it is copied only if it is valid against both the
 * source schema and the target schema.
 */
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.Core.DomainModel.Pipelines.FromPipeline;

public class FromPipelinePipelineRelationshipsCopier : IFromPipelinePipelineRelationshipsCopier
{
	private readonly IRelationshipHydrater _relationshipHydrater;
	private readonly IRelationshipCopier _relationshipCopier;
	private readonly IPipelineReferenceFactory _pipelineReferenceFactory;

	public FromPipelinePipelineRelationshipsCopier(IRelationshipHydrater relationshipHydrater,
		IRelationshipCopier relationshipCopier, IPipelineReferenceFactory pipelineReferenceFactory)
	{
		_relationshipHydrater = relationshipHydrater;
		_relationshipCopier = relationshipCopier;
		_pipelineReferenceFactory = pipelineReferenceFactory;
	}

	public void CopyRelationshipsFromSourcePipeline(IPipeline<IFromPipelineLoader> targetPipeline)
	{
		var sourcePipelineReference = targetPipeline.Loader.SourcePipeline;
		var sourcePipeline = sourcePipelineReference.Resolve();

		sourcePipeline.State.CubeRelationshipsState.CubeRelationshipStates
			.Concat<IRelationshipState>(sourcePipeline.State.FlexibleRelationshipsState.FlexibleRelationshipStates)
			.Where(r => r.PrimaryKeyReferenceState != null)
			.Where(r =>
			{
				// The hydrated object is used only for the schema checks. The copier receives the
				// raw state r together with the source reference.
				var relationship =
					_relationshipHydrater.Hydrate(r, new IsParentPipelineJudge(sourcePipeline.Id),
						_pipelineReferenceFactory);

				return relationship.IsRelationshipValidForSchema(sourcePipeline.Schema)
					&& relationship.IsRelationshipValidForSchema(targetPipeline.Schema);
			})
			.ForEach(r => _relationshipCopier.CopyToPipeline(sourcePipelineReference, targetPipeline, r));
	}
}
