/*
 * Passes ClauseIds as one collection to RemoveClauses on the condition a subclass supplies.
 */
using ObmeDor.UI.Models.Shared;
using ObmeDor.UICommon.Validation;

namespace ObmeDor.UI.Commands;

public abstract class RemoveConditionClausesCommand : ConditionCommandBase
{
    public abstract required IEnumerable<Guid> ClauseIds { get; set; }

    protected RemoveConditionClausesCommand(
        IValidationRunner validationRunner)
        : base(validationRunner)
    {
    }

    public override void DoExecute()
    {
        // The sequence is handed over as given, so if it is lazy it is enumerated inside
        // RemoveClauses, not here.
        Condition.RemoveClauses(ClauseIds);
    }

    public override void DoRevert()
    {
        throw new NotImplementedException("Difficult to implement. Consider store .Clauses and use .FromClauses()[tbd] to revert.");
    }
}
