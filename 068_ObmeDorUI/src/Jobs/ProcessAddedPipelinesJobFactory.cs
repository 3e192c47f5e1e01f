/*
 * Creates ProcessAddedPipelinesJob instances. The three child-job factories held here are shared
 * by every job it makes, while the added-pipelines provider comes from each caller.
 */
using ObmeDor.Core.Relational.Profiling;

namespace ObmeDor.UI.Jobs;

internal sealed class ProcessAddedPipelinesJobFactory : IProcessAddedPipelinesJobFactory
{
	private readonly IValidatingProfilePipelineLoadersJobFactory validatingProfilePipelineLoadersJobFactory;

	private readonly IConfigurePipelinesFromSourceJobFactory configurePipelinesFromSourceJobFactory;

	private readonly IConfigurePipelinesFromDataJobFactory configurePipelinesFromDataJobFactory;

	public ProcessAddedPipelinesJobFactory(IValidatingProfilePipelineLoadersJobFactory validatingProfilePipelineLoadersJobFactory, IConfigurePipelinesFromSourceJobFactory configurePipelinesFromSourceJobFactory, IConfigurePipelinesFromDataJobFactory configurePipelinesFromDataJobFactory)
	{
		this.validatingProfilePipelineLoadersJobFactory = validatingProfilePipelineLoadersJobFactory;
		this.configurePipelinesFromSourceJobFactory = configurePipelinesFromSourceJobFactory;
		this.configurePipelinesFromDataJobFactory = configurePipelinesFromDataJobFactory;
	}

	public IProcessAddedPipelinesJob CreateJob(IAddedPipelinesProvider addedPipelinesProvider)
	{
		// The arguments are passed in the same order as ProcessAddedPipelinesJob's constructor
		// declares them.
		return new ProcessAddedPipelinesJob(validatingProfilePipelineLoadersJobFactory, configurePipelinesFromSourceJobFactory, configurePipelinesFromDataJobFactory, addedPipelinesProvider);
	}
}
