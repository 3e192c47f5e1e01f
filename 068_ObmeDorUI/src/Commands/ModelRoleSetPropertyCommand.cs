/*
 * Sets a property on a role view model through the base set-property command, running both the set
 * and its undo inside the validation runner. The view model is fixed at construction.
 */
using ObmeDor.UI.Models.Role;
using ObmeDor.UICommon.Commands;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands
{
    public class ModelRoleSetPropertyCommand : SetPropertyCommand<ModelRoleViewModel>
    {
        private readonly IValidationRunner _validationRunner;

        public ModelRoleSetPropertyCommand(IPelvazoPropertyBinder propertyBinder, IValidationRunner validationRunner,
            ModelRoleViewModel roleViewModel)
            : base(propertyBinder)
        {
            _validationRunner = validationRunner;
            // Target is get-only and assigned once, so every Execute and Revert binds to this same
            // view model.
            Target = roleViewModel;
        }

        protected override ModelRoleViewModel Target { get; }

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
