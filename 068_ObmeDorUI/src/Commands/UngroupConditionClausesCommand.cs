/*
 * Calls Ungroup with GroupId on the condition a subclass supplies.
 */
using ObmeDor.UI.Models.Shared;
using ObmeDor.UICommon.Validation;

namespace ObmeDor.UI.Commands;

public abstract class UngroupConditionClausesCommand : ConditionCommandBase
{
    /// <summary>
    /// Unlike the ids of the other condition commands here, this is not marked required, so it
    /// keeps its default value unless set.
    /// </summary>
    public abstract Guid GroupId { get; set; }

    protected UngroupConditionClausesCommand(
        IValidationRunner validationRunner)
        : base(validationRunner)
    {
    }

    public override void DoExecute()
    {
        Condition.Ungroup(GroupId);
    }

    public override void DoRevert()
    {
        throw new NotImplementedException("Difficult to implement. Consider store .Clauses and use .FromClauses()[tbd] to revert.");
    }
}
