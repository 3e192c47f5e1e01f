/*
 * Lists the pipelines that a pipeline state depends on, either as plain reference states or
 * grouped by category. Both methods take the same factory and hydrater collaborators.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Pipelines
{
	public interface IPipelineDependenciesProvider
	{
		IEnumerable<IPipelineReferenceState> Dependencies(
			IPipelineState pipelineState,
			IPipelineReferenceFactory pipelineReferenceFactory,
			ICommonOutputStepTemplateReferenceHydrater commonOutputStepTemplateReferenceHydrater);

		IEnumerable<CategorizedPipelineDependency> CategorizedDependencies(
			IPipelineState pipelineState,
			IPipelineReferenceFactory pipelineReferenceFactory,
			ICommonOutputStepTemplateReferenceHydrater commonOutputStepTemplateReferenceHydrater);
	}
}
