/*
 * Wraps another SQL column renamer and notifies the view with a StepChangedEvent only when the
 * rename alters the step's SQL text. It reads the statement before and after delegating, then
 * compares the two.
 */
using System.Collections.Generic;
using ObmeDor.SqlParser.Visitors;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders.StepUpdaters;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.UI.Commands;
using Pelvazo.Web.Core.ClientMessaging;

namespace ObmeDor.UI.Helper;

/// <summary>
/// Raises <see cref="StepChangedEvent" /> when a renaming of a reference to a column within a step causes the SQL statement to change.
/// </summary>
internal class EventRaisingSqlStatementColumnRenamer : ISqlStatementColumnRenamer
{
    private ISqlStatementColumnRenamer _renamer;
    private IViewStateMessageSender _messageSender;

    public EventRaisingSqlStatementColumnRenamer(ISqlStatementColumnRenamer renamer, IViewStateMessageSender messageSender)
    {
        _renamer = renamer;
        _messageSender = messageSender;
    }

    public void Rename(ISqlStep step, IReadOnlyList<ExplicitlyUsedColumn> referencedColumns, DatabaseName oldColumn, DatabaseName newColumn)
    {
        // This has to be captured before delegating, because the wrapped renamer updates the step
        // in place.
        var oldSqlStatement = step.HydratedSqlStatementSettings.SqlStatement.Statement;

        _renamer.Rename(step, referencedColumns, oldColumn, newColumn);

        var newSqlStatement = step.HydratedSqlStatementSettings.SqlStatement.Statement;

        // This is a string value comparison. For example, renaming a column the statement never
        // mentions leaves identical text, so no event is sent.
        if (oldSqlStatement != newSqlStatement)
        {
            _messageSender.SendEvent(new StepChangedEvent(step.Id));
        }
    }
}
