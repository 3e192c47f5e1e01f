/*
 * Sets a property on a process script view model through the base set-property command, running
 * both the set and its undo inside the validation runner. The target is fixed at construction.
 */
using ObmeDor.UI.Models.ProcessScript;
using ObmeDor.UICommon.Commands;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands
{
    public class ProcessScriptSetPropertyCommand : SetPropertyCommand<ProcessScriptViewModel>
    {
        private readonly IValidationRunner _validationRunner;

        public ProcessScriptSetPropertyCommand(IValidationRunner validationRunner, IPelvazoPropertyBinder propertyBinder, ProcessScriptViewModel processScriptViewModel) : base(propertyBinder)
        {
            _validationRunner = validationRunner;
            Target = processScriptViewModel;
        }

        protected override ProcessScriptViewModel Target { get; }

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
