/*
 * Inserts a clause with NewClauseId into the subclass's condition at the position given by
 * BeforeId, and reverts by removing NewClauseId.
 */
using Pelvazo.Collections;
using ObmeDor.UI.Models.Shared;
using ObmeDor.UICommon.Validation;

namespace ObmeDor.UI.Commands;

public abstract class InsertConditionClauseCommand : ConditionCommandBase
{
    public abstract required Guid NewClauseId { get; set; }
    public abstract required Guid BeforeId { get; set; }

    protected InsertConditionClauseCommand(
        IValidationRunner validationRunner)
        : base(validationRunner)
    {
    }

    public override void DoExecute()
    {
        Condition.InsertClause(NewClauseId, BeforeId);
    }

    public override void DoRevert()
    {
        // Only the new id is needed here, since removing the inserted clause leaves BeforeId's
        // entry untouched.
        Condition.RemoveClauses(NewClauseId.ToEnumerable());
    }
}
