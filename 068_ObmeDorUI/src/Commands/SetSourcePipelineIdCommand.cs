/*
 * Asynchronously makes the pipeline with the given id the source pipeline, running both the lookup
 * and the change through the validation runner.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands
{
    public class SetSourcePipelineIdCommand : IAsyncCommand
    {
        private readonly ISourcePipelineSetter sourcePipelineSetter;
        private readonly IReadOnlyModel model;
        private readonly IValidationRunner validationRunner;

        public SetSourcePipelineIdCommand(ISourcePipelineSetter sourcePipelineSetter, IReadOnlyModel model, IValidationRunner validationRunner)
        {
            this.sourcePipelineSetter = sourcePipelineSetter;
            this.model = model;
            this.validationRunner = validationRunner;
        }

        public Guid SourcePipeLineId { get; set; }

        public Task Execute()
        {
            return validationRunner.RunAndValidateAsync(async () => {
               // First throws if no pipeline in the model has this id, and that error is raised
               // inside the runner's delegate. The update then receives CancellationToken.None, so
               // it cannot be cancelled.
               var pipeline = model.AllPipelines.First(p => p.Id == new DomainObjectId(SourcePipeLineId));
               await sourcePipelineSetter.SetSourcePipeline(pipeline, CancellationToken.None);
            });
        }
    }
}
