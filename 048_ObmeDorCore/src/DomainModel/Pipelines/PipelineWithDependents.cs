/*
 * Wraps a pipeline so that walking its Dependencies moves toward the pipelines that depend on it,
 * not the ones it depends on. Each enumeration asks the shared dependents lookup and creates new
 * wrappers through the factory, all using that same lookup. Equality and hash code come only from
 * the wrapped pipeline. This makes wrappers created on separate enumerations compare equal and
 * collapse in sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Dependencies;

namespace ObmeDor.Core.DomainModel.Pipelines
{
    public class PipelineWithDependents : IHasDependencies<PipelineWithDependents>, IEquatable<PipelineWithDependents>
    {
        private readonly IPipeline _pipeline;
        private readonly IPipelineDependentsLookup _pipelineDependentsLookup;
        private readonly IPipelineWithDependentsFactory _pipelineWithDependentsFactory;

        public PipelineWithDependents(IPipeline pipeline, IPipelineDependentsLookup pipelineDependentsLookup, IPipelineWithDependentsFactory pipelineWithDependentsFactory)
        {
            _pipeline = pipeline;
            _pipelineDependentsLookup = pipelineDependentsLookup;
            _pipelineWithDependentsFactory = pipelineWithDependentsFactory;
        }

        /// <summary>
        /// Each enumeration creates new wrapper objects, so comparing them relies on the equality
        /// below.
        /// </summary>
        public IEnumerable<PipelineWithDependents> Dependencies =>
            _pipelineDependentsLookup.DependentsForPipeline(_pipeline)
                .Select(p => _pipelineWithDependentsFactory.CreateForPipeline(p, _pipelineDependentsLookup));

        public IPipeline Pipeline => _pipeline;

        public bool Equals(PipelineWithDependents? other) => other!.Pipeline.Equals(Pipeline);

        /// <summary>
        /// Type comparison makes an instance of a derived type never equal to this one.
        /// </summary>
        public override bool Equals(object? obj) => obj!.GetType() == GetType() && Equals((PipelineWithDependents)obj);

        public override int GetHashCode() => _pipeline.GetHashCode();
    }
}
