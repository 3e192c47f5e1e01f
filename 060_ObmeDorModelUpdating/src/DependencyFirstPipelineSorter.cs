using Pelvazo.Collections.Graphs;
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
    }
}
