using System.Collections.Generic;
using System.Threading;
using Serilog;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Processing.Jobs;

/// <summary>
/// Runs one statement of a process script against the warehouse (as ProcessScriptsJobFactory builds
/// it). When the script is shown in the log, the server's messages are logged and kept in
/// ScriptMessages; a warehouse failure is kept on the job and fails it.
/// </summary>
public class ProcessScriptStatementJob : Job, IProcessScriptStatementJob, IQueryMessageLogger
{
    private readonly IWarehouseOperationContext _warehouseOperationContext;
    private readonly bool _showInLog;
    private readonly IModifySql _sql;
    private readonly List<string> _scriptMessages = new List<string>();

    public ProcessScriptStatementJob(int statementNumber, IWarehouseOperationContext warehouseOperationContext, bool showInLog, IModifySql sql)
    {
        StatementNumber = statementNumber;
        _warehouseOperationContext = warehouseOperationContext;
        _showInLog = showInLog;
        _sql = sql;
    }

    public int StatementNumber { get; }

    public WarehouseException WarehouseException { get; private set; }

    public IReadOnlyList<string> ScriptMessages => _scriptMessages;

    public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

    protected override bool IsInError => WarehouseException != null;

    public void AddMessage(string message) => _scriptMessages.Add(message);

    protected override void PerformAction(ILogger logger, CancellationToken cancellationToken)
    {
        try
        {
            var commandExecutor = _warehouseOperationContext.CommandExecutor;
            if (_showInLog)
            {
                commandExecutor.ExecuteAndLogNonQuery(new[] { _sql }, logger, this, cancellationToken);
            }
            else
            {
                commandExecutor.ExecuteNonQuery(new[] { _sql }, cancellationToken);
            }
        }
        catch (WarehouseException exception)
        {
            logger.Warning(exception, "An error occurred whilst running statement {StatementNumber} of the process script", StatementNumber);
            WarehouseException = exception;
        }
    }
}
