/*
 * Changes the logical operator of the clause group GroupId in a subclass's condition, and keeps
 * the old operator so that Revert can set it back.
 */
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.UI.Models.Shared;
using ObmeDor.UICommon.Validation;

namespace ObmeDor.UI.Commands;

public abstract class SetConditionClauseGroupLogicalOperatorCommand
    : ConditionCommandBase
{
    public abstract required Guid GroupId { get; set; }
    public abstract required LogicalOperator Operator { get; set; }

    /// <summary>
    /// Set only by DoExecute; until then it holds the default LogicalOperator.
    /// </summary>
    private LogicalOperator _previousOperator;

    protected SetConditionClauseGroupLogicalOperatorCommand(
        IValidationRunner validationRunner)
        : base(validationRunner)
    {
    }

    public override void DoExecute()
    {
        // Read before the write; Condition is evaluated again for the set call, so the subclass's
        // factory is used twice.
        _previousOperator = Condition.GetLogicalOperator(GroupId);

        Condition.SetLogicalOperator(GroupId, Operator);
    }

    public override void DoRevert()
    {
        Condition.SetLogicalOperator(GroupId, _previousOperator);
    }
}
