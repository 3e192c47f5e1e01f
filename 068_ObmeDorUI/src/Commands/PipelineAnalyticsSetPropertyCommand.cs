/*
 * Sets a property on a pipeline analytics view model through the base set-property command,
 * running both the set and its undo inside the validation runner.
 */
using ObmeDor.UI.Models.Pipeline;
using ObmeDor.UICommon.Commands;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands
{
    public class PipelineAnalyticsSetPropertyCommand : SetPropertyCommand<PipelineAnalyticsViewModel>
    {
        private readonly IValidationRunner _validationRunner;

        public PipelineAnalyticsSetPropertyCommand(IPelvazoPropertyBinder propertyBinder, IValidationRunner validationRunner,
            PipelineAnalyticsViewModel pipelineAnalyticsViewModel)
            : base(propertyBinder)
        {
            _validationRunner = validationRunner;
            Target = pipelineAnalyticsViewModel;
        }

        /// <summary>
        /// Target is get-only and assigned once in the constructor, so the command always acts on
        /// the view model it was built with.
        /// </summary>
        protected override PipelineAnalyticsViewModel Target { get; }

        public override void Execute()
        {
            _validationRunner.RunAndValidate(() => { base.Execute(); });
        }

        public override void Revert()
        {
            _validationRunner.RunAndValidate(() => { base.Revert(); });
        }
    }
}
