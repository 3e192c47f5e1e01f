/*
 * Sets a property on a pipeline's global date filter settings view model, routing both the change
 * and its undo through the validation runner.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UI.Models.Loader;
using ObmeDor.UICommon.Commands;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands
{
    public class PipelineGlobalDateFilterSetPropertyCommand : SetPropertyCommand<LoaderGlobalDateFilterSettingsViewModel>
    {
        private readonly IValidationRunner validationRunner;
        private readonly LoaderViewModelFactory loaderViewModelFactory;
        private readonly IPipeline pipeline;

        public PipelineGlobalDateFilterSetPropertyCommand(IPelvazoPropertyBinder propertyBinder, IValidationRunner validationRunner, LoaderViewModelFactory loaderViewModelFactory, IPipeline pipeline) : base(propertyBinder)
        {
            this.validationRunner = validationRunner;
            this.loaderViewModelFactory = loaderViewModelFactory;
            this.pipeline = pipeline;
        }

        /// <summary>
        /// Target is rebuilt from the pipeline through the factory on every read, so it reflects
        /// the pipeline's state at that moment rather than a copy held by the command.
        /// </summary>
        protected override LoaderGlobalDateFilterSettingsViewModel Target => loaderViewModelFactory.Build(pipeline).CreateGlobalDateFilterSettings();

        public override void Execute()
        {
            // The inherited behaviour runs inside RunAndValidate, and Revert below is wrapped the
            // same way.
            validationRunner.RunAndValidate(() => base.Execute());
        }

        public override void Revert()
        {
            validationRunner.RunAndValidate(() => base.Revert());
        }
    }
}
