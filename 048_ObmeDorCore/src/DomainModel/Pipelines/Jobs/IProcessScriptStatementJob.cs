/*
 * A job for one script statement, identified by its statement number, that reports a
 * WarehouseException and the script messages.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    using ObmeDor.Core.Jobs;
    using System.Collections.Generic;
    using Warehouse;

    public interface IProcessScriptStatementJob : IJob
    {
        int StatementNumber { get; }
        WarehouseException WarehouseException { get; }
        IReadOnlyList<string> ScriptMessages { get; }
    }
}
