/*
 * Base for commands that group condition clauses: subclasses supply the condition and the clause
 * ids, and this class groups them under one id that DoRevert then ungroups.
 */
using System;
using System.Collections.Generic;
using ObmeDor.UI.Models.Shared;

namespace ObmeDor.UI.Commands;

public abstract class GroupConditionClausesCommand : ConditionCommandBase
{
    /// <summary>
    /// Fixed per instance, so execute and revert refer to the same group.
    /// </summary>
    private readonly Guid _groupId = Guid.NewGuid();

    protected GroupConditionClausesCommand(UICommon.Validation.IValidationRunner validationRunner) : base(validationRunner)
    {
    }

    public abstract required IEnumerable<Guid> ClauseIds { get; set; }

    public override void DoExecute()
    {
        Condition.Group(_groupId, ClauseIds);
    }
    public override void DoRevert()
    {
        Condition.Ungroup(_groupId);
    }
}
