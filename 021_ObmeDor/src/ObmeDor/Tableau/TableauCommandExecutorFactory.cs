/*
 * Registered as one shared ITableauCommandExecutorFactory, it turns connection details into
 * running tasks. Create and Sites each wrap a closure class holding this instance in a delayed
 * async, then start it as a Task with the caller's cancellation token, so the work begins at that
 * call. createSession signs in, and createConnection binds an executor to a session and its
 * connection details.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Combinators;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using ObmeDor.Tableau.Server;

namespace ObmeDor.Tableau
{
    /// <summary>
    /// Signs in to Tableau Server through the REST API and hands out executors bound to that
    /// session.
    /// </summary>
    [SingleInstance(As = new[] { typeof(ITableauCommandExecutorFactory) })]
    public class TableauCommandExecutorFactory : ITableauCommandExecutorFactory
    {
        // Copies the F# list into a new List, so the result is separate from the F# list it came
        // from.
        internal IReadOnlyList<T> listToReadOnlyList<T>(FSharpList<T> list) => new List<T>(list);

        internal ITableauCommandExecutor createConnection(ITableauSession session, TableauServerConnection connectionInfo) =>
            new TableauWorkflowClosures.TableauCommandExecutor { @this = this, session = session, connectionInfo = connectionInfo };

        internal FSharpAsync<Tuple<TableauServerConnection, ITableauSession>> createSession(IConnectionInfo connectionInfo) =>
            ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new TableauWorkflowClosures.SignInComputation(connectionInfo));

        public Task<ITableauCommandExecutor> Create(IConnectionInfo info, CancellationToken token)
        {
            var computation = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(
                new TableauWorkflowClosures.CreateExecutorComputation { @this = this, connectionInfo = info });
            // Starts the delayed work now. The token is passed in so that cancelling it cancels
            // the async.
            return FSharpAsync.StartAsTask(computation, null, FSharpOption<CancellationToken>.Some(token));
        }

        public Task<IReadOnlyList<Site>> Sites(string server, string username, string password, CancellationToken token)
        {
            var sites = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(
                new TableauWorkflowClosures.SitesComputation { @this = this, server = server, username = username, password = password });
            // Async.map turns the site list into an IReadOnlyList only after the sign-in and query
            // succeed.
            var computation = Extensions.Async.map(new TableauWorkflowClosures.SitesToReadOnlyListFunc { @this = this }, sites);
            return FSharpAsync.StartAsTask(computation, null, FSharpOption<CancellationToken>.Some(token));
        }
    }
}
