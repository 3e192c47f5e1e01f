using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.ModelUpdating
{
    /// <summary>
    /// Receives the model as IReadOnlyModel, so it has no write access through this reference.
    /// </summary>
    public class DependencyFirstPipelineSorter : IPipelineSorter
    {
        private readonly IReadOnlyModel _model;

        public DependencyFirstPipelineSorter(IReadOnlyModel model)
        {
            _model = model;
        }

        /// <summary>
        /// Each pipeline after the pipelines it depends on (among those given); independent pipelines keep their
        /// order. A dependency cycle throws <see cref="CyclicDependencyException"/>.
        /// </summary>
        public IEnumerable<IPipeline> Sort(IEnumerable<IPipeline> pipelines)
        {
            var list = pipelines.ToList();
            return new TopologicalSorter<IPipeline>(list, p => p.Dependencies.Where(list.Contains)).Sort();
        }
    }
}
