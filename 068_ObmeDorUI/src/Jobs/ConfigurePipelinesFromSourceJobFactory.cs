/*
 * Turns a list of source-backed pipelines into one combined job. Each pipeline gets its own
 * single-pipeline configuration job. The whole list also feeds one relationship detection stage in
 * which every pipeline is a candidate. Both parts are built through the injected factories and
 * handed together to ConfigurePipelinesFromSourceJob.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Relational.Profiling;

namespace ObmeDor.UI.Jobs;

internal sealed class ConfigurePipelinesFromSourceJobFactory : IConfigurePipelinesFromSourceJobFactory
{
	private readonly IConfigurePipelineFromSourceJobFactory configurePipelineFromSourceJobFactory;
	private readonly IValidatingRelationshipDetectionJobFactory validatingRelationshipDetectionJobFactory;

	public ConfigurePipelinesFromSourceJobFactory(IConfigurePipelineFromSourceJobFactory configurePipelineFromSourceJobFactory, IValidatingRelationshipDetectionJobFactory validatingRelationshipDetectionJobFactory)
	{
		this.configurePipelineFromSourceJobFactory = configurePipelineFromSourceJobFactory;
		this.validatingRelationshipDetectionJobFactory = validatingRelationshipDetectionJobFactory;
	}

	public IConfigurePipelinesFromSourceJob CreateJob(IReadOnlyList<IPipeline<IFromDataSourceTableLoader>> pipelines)
	{
		// Produces one configuration job per pipeline, in input order, and an empty list yields an
		// empty job list. ToList runs the factory now, once per pipeline, instead of on each later
		// enumeration.
		List<IConfigurePipelineFromSourceJob> emptyColumnsJobs = pipelines.Select((IPipeline<IFromDataSourceTableLoader> pipeline) => configurePipelineFromSourceJobFactory.CreateJob(pipeline)).ToList();
		// Each pipeline is wrapped as a SourceRelationshipDetectionCandidate and the candidates
		// are listed eagerly, so the detection stage considers all pipelines of this batch
		// together.
		IValidatingRelationshipDetectionJob<IRelationshipDetectionJob> configureRelationshipsStage = validatingRelationshipDetectionJobFactory.CreateSourceJob(new DefaultCandidatesProvider<SourceRelationshipDetectionCandidate>(pipelines.Select((IPipeline<IFromDataSourceTableLoader> p) => new SourceRelationshipDetectionCandidate(p)).ToList()));

		return new ConfigurePipelinesFromSourceJob(emptyColumnsJobs, configureRelationshipsStage);
	}
}
