/*
 * Adds a clause with the caller-chosen NewClauseId to whatever condition a subclass returns from
 * Condition, and reverts by removing that same id again.
 */
using Pelvazo.Collections;
using ObmeDor.UI.Models.Shared;
using ObmeDor.UICommon.Validation;

namespace ObmeDor.UI.Commands;

public abstract class AddConditionClauseCommand : ConditionCommandBase
{
    public abstract required Guid NewClauseId { get; set; }

    protected AddConditionClauseCommand(
        IValidationRunner validationRunner)
        : base(validationRunner)
    {
    }

    public override void DoExecute()
    {
        Condition.AddClause(NewClauseId);
    }

    public override void DoRevert()
    {
        // RemoveClauses takes a collection, so the single new id is wrapped in a one-item
        // sequence.
        Condition.RemoveClauses(NewClauseId.ToEnumerable());
    }
}
