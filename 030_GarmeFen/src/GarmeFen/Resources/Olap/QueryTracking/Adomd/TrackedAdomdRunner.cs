/*
 * Runs a command text on the cube connection and loads the XML result into an XmlDocument. It
 * registers with a query tracker so that a newer batch can cancel it. The work runs on a
 * thread-pool task under the caller's evaluation context, while the calling thread waits on a
 * token that Cancel trips. Dispose is the only call here that releases the runner from the
 * tracker.
 */
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AnalysisServices.AdomdClient;
using System.Xml;
using GarmeFen.Core.Caching;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.Olap.Connection.Adomd;
using Pelvazo.Collections;
using Pelvazo.Olap.Adomd;
using Pelvazo.Query.Connections;
using Pelvazo.Threading;
using Pelvazo.Utilities;

namespace GarmeFen.Resources.Olap.QueryTracking.Adomd;

public class TrackedAdomdRunner
    : ICancelableQuery, IAdomdCommandRunner, IDisposable
{
    private int _batchId;
    private ICubeConnectionInfo headers;
    private ICanQueryCache _canQueryCache;
    private IQueryTracker _tracker;

    private readonly CancellationTokenSource _cancellationTokenSource;
    /// <summary>
    /// Holds the commands currently executing. The set is guarded by locking on itself because
    /// Cancel can arrive from another thread, e.g. from the tracker when a newer batch starts.
    /// </summary>
    private readonly HashSet<AdomdCommand>
        _runningCommands;

    public TrackedAdomdRunner(
        int batchId,
        ICubeConnectionInfo cubeConnectionInfo,
        ICanQueryCache canQueryCache,
        IQueryTracker queryTracker)
    {
        _batchId = batchId;
        headers = cubeConnectionInfo;
        _canQueryCache = canQueryCache;
        _tracker = queryTracker;
        _cancellationTokenSource = new CancellationTokenSource();
        _runningCommands = new HashSet<AdomdCommand>();
    }

    public XmlDocument ExecuteXmlDocument(string commandText)
    {
        // The _tracker may decide not to track us if we are out-of-context of the rest of the commands
        if (!_tracker.TrackOrCancel(command: this))
            throw new QueryCanceledException();

        try
        {
            // WebContext.Current is captured on the calling thread and passed to the task, which
            // applies it with OverrideContext so the command runs under the caller's context.
            var originalContext = WebContext.Current;
            var task = Task.Run(() => Execute(commandText, originalContext));
            // Returns when the task completes or the token is cancelled. Cancellation throws
            // OperationCanceledException here even if the task is still running. A failure inside
            // the task surfaces from Wait as an AggregateException.
            task.Wait(_cancellationTokenSource.Token);
            return task.Result;
        }
        catch (OperationCanceledException)
        {
            // This exception happens when a CancellationToken causes a TaskCanceledException
            // which is a wrapper for the OperationCanceledException.
            //
            // We want to throw a QueryCanceledException, to display a specific behavior on
            // some user interfaces.
            throw new QueryCanceledException();
        }
        catch (AggregateException ex)
        {
            // Rethrows the task's real exception with its original stack trace. The following
            // throw is never reached, but it makes every path end in a throw as C# requires.
            ExceptionDispatchInfo.Capture(ex.InnerException!).Throw();
            throw;
        }
    }

    // Can be cancelled
    private XmlDocument Execute(string commandText, IEvaluationContext context)
    {
        using var _ = context.OverrideContext();


        var xmlDocument = new XmlDocument();

        SafeAdomdCommandRunner.Run(headers, connection =>
        {
            var command = connection.CreateCommand();
            command.CommandText = commandText;

            // Registered before execution and removed in the finally block, so Cancel sees a
            // command only while it runs, whether it succeeds or throws.
            RunningCommand(command);

            try
            {
                using var xmlReader = command.ExecuteXmlReader();
                xmlDocument.Load(xmlReader);
            }
            finally
            {
                NotRunningCommand(command);
            }
        }, _canQueryCache);


        return xmlDocument;
    }

    private void NotRunningCommand(AdomdCommand adomdCommand)
    {
        lock (_runningCommands)
        {
            _runningCommands.Remove(adomdCommand);
        }
    }

    private void RunningCommand(AdomdCommand adomdCommand)
    {
        lock (_runningCommands)
        {
            _runningCommands.Add(adomdCommand);
        }
    }

    public void Dispose()
    {
        _tracker.Release(this);
        _cancellationTokenSource.Dispose();
    }

    public void Cancel()
    {
        lock (_runningCommands)
        {
            // Cancels each running command while holding the lock, then trips the token so the
            // thread waiting in ExecuteXmlDocument is released.
            _runningCommands.ForEach(CancelCommand);
        }
        _cancellationTokenSource.Cancel();
    }

    private void CancelCommand(AdomdCommand command)
    {
        try
        {
            // Runs Cancel inside the server connection's impersonation context. An
            // AdomdConnectionException is taken to mean the command already finished and is
            // ignored.
            using (headers.ServerConnectionInfo.CreateConnectionImpersonationContext())
            {
                command.Cancel();
            }
        }
        catch (AdomdConnectionException)
        {
            // The command has already finished, falling through silently
        }
    }

    public int BatchId
    {
        get { return _batchId; }
    }
}
