/*
 * Immutable input to the scheduled processing check: the model resource, its process
 * configurations, and the model's last-modified instant, which the evaluator uses when a
 * configuration has no later time.
 */
using System.Collections.Generic;
using System.Linq;
using NodaTime;
using GarmeFen.Core.Resources.Events;
using ObmeDor.Core.DomainModel;

namespace ObmeDor.UI.Resources.Events
{
    public class ModelProcessCondition : ICondition
    {
	    public ModelProcessCondition(
		    ModelResource modelResource,
		    IReadOnlyList<ProcessConfiguration> configurations,
		    Instant lastModified)
	    {
		    ModelResource = modelResource;
		    Configurations = configurations;
		    LastModified = lastModified;
	    }

	    public ModelResource ModelResource { get; }

        public IReadOnlyList<ProcessConfiguration> Configurations { get; }

        public Instant LastModified { get; }

        /// <summary>
        /// An empty configuration list marks the condition as not evaluable.
        /// </summary>
        public bool CanEvaluate => Configurations.Any();
    }
}
