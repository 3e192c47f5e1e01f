/*
 * Takes the first date pipeline the provider returns for the model, resolves it in the repository
 * as a PipelineResource and returns that resource fetched for writing.
 */
using System.Linq;
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.Repository;

namespace ObmeDor.UI.Controllers.Helper.ModelCreation
{
    public class DatePipelineResourceLoader : IDatePipelineResourceLoader
    {
        private readonly IReadOnlyModel _model;
        private readonly IRepository _repository;
        private readonly IDatePipelinesProvider _datePipelinesProvider;

        public DatePipelineResourceLoader(IReadOnlyModel model,
            IRepository repository,
            IDatePipelinesProvider datePipelinesProvider)
        {
            _model = model;
            _repository = repository;
            _datePipelinesProvider = datePipelinesProvider;
        }

        public PipelineResource LoadDatePipeline()
        {
            // First() throws InvalidOperationException when the provider returns no date
            // pipelines; any after the first are ignored.
            var masterPipeline = _datePipelinesProvider.GetDatePipelines(_model).First();
            // The cast throws InvalidCastException if the resource fetched for writing is not a
            // PipelineResource.
            return (PipelineResource)InsecureResourceService.Static.GetResourceForWrite(_repository
                .Resolve<PipelineResource>(masterPipeline.Id)
                .Id.Value);
        }
    }
}
