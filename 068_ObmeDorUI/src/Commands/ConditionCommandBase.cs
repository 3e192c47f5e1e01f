/*
 * Base for commands on a condition: Execute and Revert each run the subclass's DoExecute or
 * DoRevert inside the validation runner, and subclasses supply the condition they act on.
 */
using ObmeDor.UI.Models.Shared;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

public abstract class ConditionCommandBase(IValidationRunner validationRunner) : ICommand
{
    public void Execute()
    {
        validationRunner.RunAndValidate(DoExecute);
    }

    public void Revert()
    {
        validationRunner.RunAndValidate(DoRevert);
    }

    protected abstract IConditionViewModel Condition { get; }

    public abstract void DoExecute();

    public abstract void DoRevert();
}
