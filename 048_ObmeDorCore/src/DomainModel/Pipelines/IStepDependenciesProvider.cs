/*
 * Defines the kinds of step dependency and lists the pipelines that one step depends on, either
 * plainly or grouped by category. Both methods take the same five arguments.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Steps;

namespace ObmeDor.Core.DomainModel.Pipelines
{
	/// <summary>
	/// Unlike PipelineDependencyType, these members have no explicit values, so they are numbered 0
	/// to 3 in declaration order.
	/// </summary>
	public enum StepDependencyType
	{
		DataType,

		Step,

		Calculation,

		Lookup,
	}

	public interface IStepDependenciesProvider
	{
		IEnumerable<IPipelineReferenceState> Dependencies(
			IStepState step,
			IRelationshipProviderReference relationshipProviderReference,
			IIsParentPipelineJudge isParentPipelineJudge,
			IPipelineReferenceFactory pipelineReferenceFactory,
			ICommonOutputStepTemplateReferenceHydrater commonOutputStepTemplateReferenceHydrater);

		IEnumerable<CategorizedStepDependency> CategorizedDependencies(
			IStepState step,
			IRelationshipProviderReference relationshipProviderReference,
			IIsParentPipelineJudge isParentPipelineJudge,
			IPipelineReferenceFactory pipelineReferenceFactory,
			ICommonOutputStepTemplateReferenceHydrater commonOutputStepTemplateReferenceHydrater);
	}
}
