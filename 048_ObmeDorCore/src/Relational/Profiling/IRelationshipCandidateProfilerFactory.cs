/*
 * Builds a relationship candidate profiler from a map of pipelines keyed by domain object id, plus
 * a Serilog logger.
 */
using System.Collections.Generic;
using SerilogILogger = Serilog.ILogger;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.Relational.Profiling;

internal interface IRelationshipCandidateProfilerFactory
{
	IRelationshipCandidateProfiler Create(IDictionary<DomainObjectId, IPipeline> pipelinesById, SerilogILogger logger);
}
