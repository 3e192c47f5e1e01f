/*
 * Sets a property on the model-creation settings view model through the shared SetPropertyCommand
 * base, with each change run under validation. Both Execute and Revert delegate to the base
 * implementation inside the validation runner, so undo is validated the same way as the original
 * change. The target view model is obtained from a factory.
 */
using ObmeDor.UI.Models;
using ObmeDor.UICommon.Commands;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands
{
    public class ModelCreationSettingsSetPropertyCommand : SetPropertyCommand<ModelCreationSettingsViewModel>
    {
        private readonly IValidationRunner validationRunner;
        private readonly IModelCreationSettingsViewModelFactory modelCreationSettingsViewModelFactory;

        public ModelCreationSettingsSetPropertyCommand(
            IValidationRunner validationRunner,
            IModelCreationSettingsViewModelFactory modelCreationSettingsViewModelFactory,
            IPelvazoPropertyBinder propertyBinder) : base(propertyBinder)
        {
            this.validationRunner = validationRunner;
            this.modelCreationSettingsViewModelFactory = modelCreationSettingsViewModelFactory;
        }

        /// <summary>
        /// Evaluated on each access, so the base command gets whatever the factory creates at that
        /// moment rather than a cached instance.
        /// </summary>
        protected override ModelCreationSettingsViewModel Target =>
            modelCreationSettingsViewModelFactory.CreateModelCreationSettingsViewModel();

        public override void Execute()
        {
            // The lambda defers base.Execute so that it runs inside the validation runner instead
            // of before it.
            validationRunner.RunAndValidate(() => base.Execute());
        }

        public override void Revert()
        {
            validationRunner.RunAndValidate(() => base.Revert());
        }
    }
}
