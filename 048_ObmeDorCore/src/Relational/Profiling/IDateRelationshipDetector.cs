/*
 * Synchronously finds date relationships for candidate pipelines and their column ids, reading
 * from the model passed in; visible only inside this assembly.
 */
using ObmeDor.Core.DomainModel;
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.SqlGraph;
using Serilog;

namespace ObmeDor.Core.Relational.Profiling
{
	internal interface IDateRelationshipDetector
	{
		IEnumerable<IDetectedRelationship> DetectRelationships(IReadOnlyModel model, IReadOnlyList<IDateRelationshipDetectionCandidate> candidates);
	}
}
