/*
 * Closures that run the Tableau workflows: signing in, pairing the resulting connection with a
 * session, building a command executor over that session, and listing sites. Each nested
 * FSharpFunc keeps what it needs in public fields, and most are either a step or a
 * computation-and-binder pair. MakeAsync turns a step into an FSharpAsync, and
 * AsyncPrimitives.Bind runs a computation before passing its result to a binder. Sign-in runs
 * SignInComputation, SignInBinder, SignInResponseMapper and ReturnConnectionSession in turn,
 * yielding a (TableauServerConnection, ITableauSession) tuple. CreateExecutorComputation chains
 * the factory's createSession and createConnection, and SitesComputation opens a session and hands
 * it to AllSitesFetcher.
 */
namespace Combinators
{
    #nullable enable
    using global::System.Diagnostics;
    using global::System.Reflection;
    using global::Pelvazo.Collections;
    using global::ObmeDor.Tableau.Server;
    using global::System.Collections.Generic;
    using global::Microsoft.FSharp.Core;
    using global::Microsoft.FSharp.Control;
    using global::Microsoft.FSharp.Collections;
    using _Collections = global::Pelvazo.Collections;

    /// <summary>
    /// Holds every step object of these workflows. Each one carries only the values in its fields.
    /// Those exposing a Singleton have no fields, so one shared instance serves every call.
    /// </summary>
    internal static class TableauWorkflowClosures
    {
        [global::System.Serializable]
        internal sealed class SitesToReadOnlyListFunc : FSharpFunc<FSharpList<global::ObmeDor.Tableau.Server.Site>, IReadOnlyList<global::ObmeDor.Tableau.Server.Site>>
        {
            public global::ObmeDor.Tableau.TableauCommandExecutorFactory @this;
            public override IReadOnlyList<global::ObmeDor.Tableau.Server.Site> Invoke(FSharpList<global::ObmeDor.Tableau.Server.Site> arg00) => @this.listToReadOnlyList<global::ObmeDor.Tableau.Server.Site>(arg00);
        }


        /// <summary>
        /// Session returned by sign-in. It keeps the server url, the auth token and the site Guid,
        /// and exposes them through ITableauSession. Disposing it sends signOut with the same url
        /// and token.
        /// </summary>
        [global::System.Serializable]
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Closure)]
        [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Auto, CharSet = global::System.Runtime.InteropServices.CharSet.Auto)]
        internal sealed class TableauSession : global::ObmeDor.Tableau.ITableauSession
        {
            public string url;
            public string token;
            public global::System.Guid siteId;
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal TableauSession(string url, string token, global::System.Guid siteId)
            {
                this.url = url;
                this.token = token;
                this.siteId = siteId;
            }
            /// <summary>
            /// Each interface property reads its field at the moment of access, so the values shown
            /// always match what is currently stored.
            /// </summary>
            string global::ObmeDor.Tableau.ITableauSession.AuthenticationToken => this.token;
            /// <summary>
            /// A new SiteId wrapper is built from the Guid on every read. The executor's calls
            /// unwrap it again with .Value.
            /// </summary>
            global::ObmeDor.Tableau.Server.SiteId global::ObmeDor.Tableau.ITableauSession.SiteId => new global::ObmeDor.Tableau.Server.SiteId(this.siteId);
            string global::ObmeDor.Tableau.ITableauSession.BasePath => this.url;
            /// <summary>
            /// Starts signOut at once with no task options and no cancellation token, both None and
            /// passed as null, so the caller cannot cancel the sign-out. The returned ValueTask
            /// finishes when the sign-out task does, and faults if it faults.
            /// </summary>
            global::System.Threading.Tasks.ValueTask global::System.IAsyncDisposable.DisposeAsync()
            {
                var clo1 = FSharpAsync.StartAsTask(global::ObmeDor.Tableau.Server.Auth.signOut(this.url, this.token), (FSharpOption<global::System.Threading.Tasks.TaskCreationOptions>)null, (FSharpOption<global::System.Threading.CancellationToken>)null);
                // Task<Unit> is a Task, so it wraps directly into a non-generic ValueTask and the
                // Unit result is dropped.
                return new global::System.Threading.Tasks.ValueTask(clo1);
            }
        }

        /// <summary>
        /// Last step of the sign-in chain. When run, it passes the captured tuple straight to the
        /// success continuation, so the async it backs completes at once with that value.
        /// </summary>
        [global::System.Serializable]
        internal sealed class ReturnConnectionSession : FSharpFunc<global::Microsoft.FSharp.Control.AsyncActivation<global::System.Tuple<global::ObmeDor.Tableau.Server.TableauServerConnection, global::ObmeDor.Tableau.ITableauSession>>, global::Microsoft.FSharp.Control.AsyncReturn>
        {
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public global::System.Tuple<global::ObmeDor.Tableau.Server.TableauServerConnection, global::ObmeDor.Tableau.ITableauSession> value;
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal ReturnConnectionSession(global::System.Tuple<global::ObmeDor.Tableau.Server.TableauServerConnection, global::ObmeDor.Tableau.ITableauSession> value)
            {
                this.value = value;
            }
            public override global::Microsoft.FSharp.Control.AsyncReturn Invoke(global::Microsoft.FSharp.Control.AsyncActivation<global::System.Tuple<global::ObmeDor.Tableau.Server.TableauServerConnection, global::ObmeDor.Tableau.ITableauSession>> ctxt) => ctxt.OnSuccess(this.value);
        }

        /// <summary>
        /// Binder that turns the sign-in response into the (connection, session) pair returned to
        /// the caller.
        /// </summary>
        [global::System.Serializable]
        internal sealed class SignInResponseMapper : FSharpFunc<global::ObmeDor.Tableau.Server.AuthSignInResponse, FSharpAsync<global::System.Tuple<global::ObmeDor.Tableau.Server.TableauServerConnection, global::ObmeDor.Tableau.ITableauSession>>>
        {
            public global::ObmeDor.Tableau.IConnectionInfo connectionInfo;
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal SignInResponseMapper(global::ObmeDor.Tableau.IConnectionInfo connectionInfo)
            {
                this.connectionInfo = connectionInfo;
            }
            public override FSharpAsync<global::System.Tuple<global::ObmeDor.Tableau.Server.TableauServerConnection, global::ObmeDor.Tableau.ITableauSession>> Invoke(global::ObmeDor.Tableau.Server.AuthSignInResponse _arg1)
            {
                // vk, vl and vm go, in that order, into TableauSession's url, token and siteId,
                // and vk is also the connection's first argument. Swapping them would send later
                // requests to the wrong address or with the wrong token.
                var vk = _arg1.vk;
                var vl = _arg1.vl;
                var vm = _arg1.vm;
                // Username and password come from the caller's connection info, not from the
                // response. The site name is rebuilt from SiteName.Value into a new
                // Server.SiteName.
                var clo1 = new global::ObmeDor.Tableau.Server.TableauServerConnection(vk, this.connectionInfo.Username, this.connectionInfo.Password, new global::ObmeDor.Tableau.Server.SiteName(this.connectionInfo.SiteName.Value));
                var clo2 = new TableauWorkflowClosures.TableauSession(vk, vl, vm);
                var clo3 = new global::System.Tuple<global::ObmeDor.Tableau.Server.TableauServerConnection, global::ObmeDor.Tableau.ITableauSession>(clo1, clo2);
                // Wrapping the tuple in ReturnConnectionSession gives the already-completed async
                // that the binder's return type requires.
                return global::Microsoft.FSharp.Control.AsyncPrimitives.MakeAsync(new TableauWorkflowClosures.ReturnConnectionSession(clo3));
            }
        }

        /// <summary>
        /// Runs the signIn computation, then hands its response to the mapper. If signIn fails or
        /// is cancelled, Bind skips the mapper and passes the outcome to the caller's
        /// continuations.
        /// </summary>
        [global::System.Serializable]
        internal sealed class SignInBinder : FSharpFunc<global::Microsoft.FSharp.Control.AsyncActivation<global::System.Tuple<global::ObmeDor.Tableau.Server.TableauServerConnection, global::ObmeDor.Tableau.ITableauSession>>, global::Microsoft.FSharp.Control.AsyncReturn>
        {
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpAsync<global::ObmeDor.Tableau.Server.AuthSignInResponse> computation;
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<global::ObmeDor.Tableau.Server.AuthSignInResponse, FSharpAsync<global::System.Tuple<global::ObmeDor.Tableau.Server.TableauServerConnection, global::ObmeDor.Tableau.ITableauSession>>> binder;
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal SignInBinder(FSharpAsync<global::ObmeDor.Tableau.Server.AuthSignInResponse> computation, FSharpFunc<global::ObmeDor.Tableau.Server.AuthSignInResponse, FSharpAsync<global::System.Tuple<global::ObmeDor.Tableau.Server.TableauServerConnection, global::ObmeDor.Tableau.ITableauSession>>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }
            public override global::Microsoft.FSharp.Control.AsyncReturn Invoke(global::Microsoft.FSharp.Control.AsyncActivation<global::System.Tuple<global::ObmeDor.Tableau.Server.TableauServerConnection, global::ObmeDor.Tableau.ITableauSession>> ctxt) => global::Microsoft.FSharp.Control.AsyncPrimitives.Bind<global::System.Tuple<global::ObmeDor.Tableau.Server.TableauServerConnection, global::ObmeDor.Tableau.ITableauSession>, global::ObmeDor.Tableau.Server.AuthSignInResponse>(ctxt, this.computation, this.binder);
        }

        /// <summary>
        /// Delayed start of sign-in. Nothing is sent until Invoke is called with unit, and each
        /// call builds a new signIn computation from the same connection info.
        /// </summary>
        [global::System.Serializable]
        internal sealed class SignInComputation : FSharpFunc<global::Microsoft.FSharp.Core.Unit, FSharpAsync<global::System.Tuple<global::ObmeDor.Tableau.Server.TableauServerConnection, global::ObmeDor.Tableau.ITableauSession>>>
        {
            public global::ObmeDor.Tableau.IConnectionInfo connectionInfo;
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal SignInComputation(global::ObmeDor.Tableau.IConnectionInfo connectionInfo)
            {
                this.connectionInfo = connectionInfo;
            }
            public override FSharpAsync<global::System.Tuple<global::ObmeDor.Tableau.Server.TableauServerConnection, global::ObmeDor.Tableau.ITableauSession>> Invoke(global::Microsoft.FSharp.Core.Unit unitVar)
            {
                // signIn receives Server, Username, Password and the unwrapped site name. The
                // mapper captures the same connectionInfo so the response can be paired with the
                // caller's credentials.
                var clo1 = global::ObmeDor.Tableau.Server.Auth.signIn(this.connectionInfo.Server, this.connectionInfo.Username, this.connectionInfo.Password, this.connectionInfo.SiteName.Value);
                var clo2 = new TableauWorkflowClosures.SignInResponseMapper(this.connectionInfo);
                var clo3 = new TableauWorkflowClosures.SignInBinder(clo1, clo2);
                return global::Microsoft.FSharp.Control.AsyncPrimitives.MakeAsync(clo3);
            }
        }

        /// <summary>
        /// Converts the project list from Projects.projects into IReadOnlyList through the
        /// factory's listToReadOnlyList, so callers get the interface type instead of an
        /// FSharpList.
        /// </summary>
        [global::System.Serializable]
        internal sealed class ProjectsToReadOnlyListFunc : FSharpFunc<FSharpList<global::ObmeDor.Tableau.Server.Project>, IReadOnlyList<global::ObmeDor.Tableau.Server.Project>>
        {
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public global::ObmeDor.Tableau.TableauCommandExecutorFactory @this;
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal ProjectsToReadOnlyListFunc(global::ObmeDor.Tableau.TableauCommandExecutorFactory @this)
            {
                this.@this = @this;
            }
            public override IReadOnlyList<global::ObmeDor.Tableau.Server.Project> Invoke(FSharpList<global::ObmeDor.Tableau.Server.Project> arg00) => @this.listToReadOnlyList<global::ObmeDor.Tableau.Server.Project>(arg00);
        }

        /// <summary>
        /// Maps the datasource option, None when missing and Some when found, to Maybe through
        /// Option.toMaybe. It has no fields, so the shared Singleton is what Datasource uses.
        /// </summary>
        [global::System.Serializable]
        internal sealed class OptionToMaybe : FSharpFunc<FSharpOption<global::ObmeDor.Tableau.Server.DatasourceInfo>, Maybe<global::ObmeDor.Tableau.Server.DatasourceInfo>>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal OptionToMaybe()
            {
            }
            public override Maybe<global::ObmeDor.Tableau.Server.DatasourceInfo> Invoke(FSharpOption<global::ObmeDor.Tableau.Server.DatasourceInfo> option) => global::ObmeDor.Tableau.Extensions.Option.toMaybe<global::ObmeDor.Tableau.Server.DatasourceInfo>(option);
            internal static readonly OptionToMaybe Singleton = new OptionToMaybe();
        }

        [global::System.Serializable]
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Closure)]
        [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Auto, CharSet = global::System.Runtime.InteropServices.CharSet.Auto)]
        internal sealed class TableauCommandExecutor : global::ObmeDor.Tableau.ITableauCommandExecutor
        {
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public global::ObmeDor.Tableau.TableauCommandExecutorFactory @this;
            public global::ObmeDor.Tableau.ITableauSession session;
            public global::ObmeDor.Tableau.Server.TableauServerConnection connectionInfo;
            global::ObmeDor.Tableau.Server.TableauServerConnection global::ObmeDor.Tableau.ITableauCommandExecutor.ConnectionInfo => this.connectionInfo;
            /// <summary>
            /// projectByName already yields Maybe&lt;ProjectId&gt;, so unlike Datasource no mapping
            /// step sits between the call and StartAsTask.
            /// </summary>
            global::System.Threading.Tasks.Task<Maybe<global::ObmeDor.Tableau.Server.ProjectId>> global::ObmeDor.Tableau.ITableauCommandExecutor.GetProjectId(global::ObmeDor.Tableau.Server.ProjectName name, global::System.Threading.CancellationToken token)
            {
                var clo1 = global::ObmeDor.Tableau.Server.Projects.projectByName(this.session.BasePath, this.session.SiteId.Value, this.session.AuthenticationToken, name.Value);
                // StartAsTask starts the request right away. Cancelling token cancels the running
                // async, and the Task then ends as cancelled.
                return FSharpAsync.StartAsTask<Maybe<global::ObmeDor.Tableau.Server.ProjectId>>(clo1, (FSharpOption<global::System.Threading.Tasks.TaskCreationOptions>)null, FSharpOption<global::System.Threading.CancellationToken>.Some(token));
            }
            /// <summary>
            /// Takes a plain string name, while GetProjectId takes a ProjectName wrapper and
            /// unwraps it with .Value.
            /// </summary>
            global::System.Threading.Tasks.Task<global::ObmeDor.Tableau.Server.Project> global::ObmeDor.Tableau.ITableauCommandExecutor.CreateProject(string name, global::System.Threading.CancellationToken token)
            {
                var clo1 = global::ObmeDor.Tableau.Server.Projects.createProject(this.session.BasePath, this.session.SiteId.Value, this.session.AuthenticationToken, name);
                return FSharpAsync.StartAsTask<global::ObmeDor.Tableau.Server.Project>(clo1, (FSharpOption<global::System.Threading.Tasks.TaskCreationOptions>)null, FSharpOption<global::System.Threading.CancellationToken>.Some(token));
            }
            /// <summary>
            /// id.Value unwraps the ProjectId for the Server call, and the Task completes with Unit
            /// once the delete computation finishes.
            /// </summary>
            global::System.Threading.Tasks.Task<global::Microsoft.FSharp.Core.Unit> global::ObmeDor.Tableau.ITableauCommandExecutor.DeleteProject(global::ObmeDor.Tableau.Server.ProjectId id, global::System.Threading.CancellationToken token)
            {
                var clo1 = global::ObmeDor.Tableau.Server.Projects.deleteProject(this.session.BasePath, this.session.SiteId.Value, this.session.AuthenticationToken, id.Value);
                return FSharpAsync.StartAsTask<global::Microsoft.FSharp.Core.Unit>(clo1, (FSharpOption<global::System.Threading.Tasks.TaskCreationOptions>)null, FSharpOption<global::System.Threading.CancellationToken>.Some(token));
            }
            /// <summary>
            /// Builds the projects call and maps its F# list result to IReadOnlyList with
            /// ProjectsToReadOnlyListFunc before starting the combined async.
            /// </summary>
            global::System.Threading.Tasks.Task<IReadOnlyList<global::ObmeDor.Tableau.Server.Project>> global::ObmeDor.Tableau.ITableauCommandExecutor.FetchProjects(global::System.Threading.CancellationToken token)
            {
                var clo1 = new TableauWorkflowClosures.ProjectsToReadOnlyListFunc(this.@this);
                var clo2 = global::ObmeDor.Tableau.Server.Projects.projects(this.session.BasePath, this.session.SiteId.Value, this.session.AuthenticationToken);
                var clo3 = global::ObmeDor.Tableau.Extensions.Async.map<FSharpList<global::ObmeDor.Tableau.Server.Project>, IReadOnlyList<global::ObmeDor.Tableau.Server.Project>>(clo1, clo2);
                return FSharpAsync.StartAsTask<IReadOnlyList<global::ObmeDor.Tableau.Server.Project>>(clo3, (FSharpOption<global::System.Threading.Tasks.TaskCreationOptions>)null, FSharpOption<global::System.Threading.CancellationToken>.Some(token));
            }
            /// <summary>
            /// Passes the site id and token of this session, so the name returned belongs to the
            /// site the session signed in to.
            /// </summary>
            global::System.Threading.Tasks.Task<string> global::ObmeDor.Tableau.ITableauCommandExecutor.GetUserFriendlySiteName(global::System.Threading.CancellationToken token)
            {
                var clo1 = global::ObmeDor.Tableau.Server.Sites.userFriendlySiteName(this.session.BasePath, this.session.SiteId.Value, this.session.AuthenticationToken);
                return FSharpAsync.StartAsTask<string>(clo1, (FSharpOption<global::System.Threading.Tasks.TaskCreationOptions>)null, FSharpOption<global::System.Threading.CancellationToken>.Some(token));
            }
            /// <summary>
            /// Publishes workbook XML under the file name built from name plus ".twb": for name
            /// "Sales" the file name sent is "Sales.twb". Unlike the other calls, projectId comes
            /// before the auth token in the argument list.
            /// </summary>
            global::System.Threading.Tasks.Task<global::ObmeDor.Tableau.Server.PushedWorkbook> global::ObmeDor.Tableau.ITableauCommandExecutor.PublishWorkbook(string name, string workbookXml, global::ObmeDor.Tableau.Server.ProjectId projectId, global::System.Threading.CancellationToken token)
            {
                var clo1 =
                    global::ObmeDor.Tableau.Server.PublishWorkbook.publishWorkbookWithoutRetry(
                        this.session.BasePath,
                        this.session.SiteId.Value,
                        projectId.Value,
                        this.session.AuthenticationToken,
                        workbookXml,
                        name + ".twb");
                // The single publish attempt is handed to retryWithDelay with the arguments 3 and
                // 1000. The cancellation token given to StartAsTask applies to this whole wrapped
                // computation, not just one attempt.
                var computation =
                    global::ObmeDor.Tableau.Extensions.Async
                        .retryWithDelay<global::ObmeDor.Tableau.Server.PushedWorkbook>(
                            3,
                            1000,
                            clo1);
                return FSharpAsync.StartAsTask(computation, (FSharpOption<global::System.Threading.Tasks.TaskCreationOptions>)null, FSharpOption<global::System.Threading.CancellationToken>.Some(token));
            }
            /// <summary>
            /// Sends the datasource bytes and name with a username and password of their own,
            /// separate from the session credentials. Unlike PublishWorkbook, this call has no
            /// retry wrapper and no extension is added to name.
            /// </summary>
            global::System.Threading.Tasks.Task<global::ObmeDor.Tableau.Server.PushedDatasource> global::ObmeDor.Tableau.ITableauCommandExecutor.PublishDataSource(string name, byte[] datasource, global::ObmeDor.Tableau.Server.ProjectId projectId, string username, string password, global::System.Threading.CancellationToken token)
            {
                var clo1 =
                    global::ObmeDor.Tableau.Server.PublishDataSource
                        .publishDataSource(this.session.BasePath, this.session.SiteId.Value, projectId.Value, this.session.AuthenticationToken, datasource, name, username, password);
                return FSharpAsync.StartAsTask(clo1, (FSharpOption<global::System.Threading.Tasks.TaskCreationOptions>)null, FSharpOption<global::System.Threading.CancellationToken>.Some(token));
            }
            /// <summary>
            /// Fetches one datasource by its Guid. The option result is mapped to Maybe through the
            /// shared OptionToMaybe instance before the task starts.
            /// </summary>
            global::System.Threading.Tasks.Task<Maybe<global::ObmeDor.Tableau.Server.DatasourceInfo>> global::ObmeDor.Tableau.ITableauCommandExecutor.Datasource(global::System.Guid datasourceId, global::System.Threading.CancellationToken token)
            {
                var clo1 = global::ObmeDor.Tableau.Server.Datasource.datasource(this.session.BasePath, this.session.SiteId.Value, this.session.AuthenticationToken, datasourceId);
                var clo2 = global::ObmeDor.Tableau.Extensions.Async.map<FSharpOption<global::ObmeDor.Tableau.Server.DatasourceInfo>, Maybe<global::ObmeDor.Tableau.Server.DatasourceInfo>>(TableauWorkflowClosures.OptionToMaybe.Singleton, clo1);
                return FSharpAsync.StartAsTask<Maybe<global::ObmeDor.Tableau.Server.DatasourceInfo>>(clo2, (FSharpOption<global::System.Threading.Tasks.TaskCreationOptions>)null, FSharpOption<global::System.Threading.CancellationToken>.Some(token));
            }
            /// <summary>
            /// Disposing the executor disposes its session. For a TableauSession, that sends
            /// signOut with the session's url and token.
            /// </summary>
            global::System.Threading.Tasks.ValueTask global::System.IAsyncDisposable.DisposeAsync() => this.session.DisposeAsync();
        }

        /// <summary>
        /// Hands the finished executor to the success continuation. It is the last step after
        /// createConnection.
        /// </summary>
        [global::System.Serializable]
        internal sealed class ExecutorReturn : FSharpFunc<global::Microsoft.FSharp.Control.AsyncActivation<global::ObmeDor.Tableau.ITableauCommandExecutor>, global::Microsoft.FSharp.Control.AsyncReturn>
        {
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public global::ObmeDor.Tableau.ITableauCommandExecutor value;
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal ExecutorReturn(global::ObmeDor.Tableau.ITableauCommandExecutor value)
            {
                this.value = value;
            }
            public override global::Microsoft.FSharp.Control.AsyncReturn Invoke(global::Microsoft.FSharp.Control.AsyncActivation<global::ObmeDor.Tableau.ITableauCommandExecutor> ctxt) => ctxt.OnSuccess(this.value);
        }

        /// <summary>
        /// Binder that runs after createSession: it unpacks the (connection, session) pair and asks
        /// the factory for an executor.
        /// </summary>
        [global::System.Serializable]
        internal sealed class CreateConnectionMapper : FSharpFunc<global::System.Tuple<global::ObmeDor.Tableau.Server.TableauServerConnection, global::ObmeDor.Tableau.ITableauSession>, FSharpAsync<global::ObmeDor.Tableau.ITableauCommandExecutor>>
        {
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public global::ObmeDor.Tableau.TableauCommandExecutorFactory @this;
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal CreateConnectionMapper(global::ObmeDor.Tableau.TableauCommandExecutorFactory @this)
            {
                this.@this = @this;
            }
            public override FSharpAsync<global::ObmeDor.Tableau.ITableauCommandExecutor> Invoke(global::System.Tuple<global::ObmeDor.Tableau.Server.TableauServerConnection, global::ObmeDor.Tableau.ITableauSession> _arg2)
            {
                // Item2 is the session and Item1 the connection, while createConnection takes the
                // session first, the reverse of the tuple order.
                var session = _arg2.Item2;
                var connectionInfo = _arg2.Item1;
                // createConnection runs synchronously inside this step. Its executor is wrapped in
                // an async that completes at once.
                var clo1 = this.@this.createConnection(session, connectionInfo);
                return global::Microsoft.FSharp.Control.AsyncPrimitives.MakeAsync(new TableauWorkflowClosures.ExecutorReturn(clo1));
            }
        }

        /// <summary>
        /// Runs the createSession computation, then CreateConnectionMapper on its result. If
        /// session creation fails, createConnection is never called.
        /// </summary>
        [global::System.Serializable]
        internal sealed class ExecutorBinder : FSharpFunc<global::Microsoft.FSharp.Control.AsyncActivation<global::ObmeDor.Tableau.ITableauCommandExecutor>, global::Microsoft.FSharp.Control.AsyncReturn>
        {
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpAsync<global::System.Tuple<global::ObmeDor.Tableau.Server.TableauServerConnection, global::ObmeDor.Tableau.ITableauSession>> computation;
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<global::System.Tuple<global::ObmeDor.Tableau.Server.TableauServerConnection, global::ObmeDor.Tableau.ITableauSession>, FSharpAsync<global::ObmeDor.Tableau.ITableauCommandExecutor>> binder;
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal ExecutorBinder(FSharpAsync<global::System.Tuple<global::ObmeDor.Tableau.Server.TableauServerConnection, global::ObmeDor.Tableau.ITableauSession>> computation, FSharpFunc<global::System.Tuple<global::ObmeDor.Tableau.Server.TableauServerConnection, global::ObmeDor.Tableau.ITableauSession>, FSharpAsync<global::ObmeDor.Tableau.ITableauCommandExecutor>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }
            public override global::Microsoft.FSharp.Control.AsyncReturn Invoke(global::Microsoft.FSharp.Control.AsyncActivation<global::ObmeDor.Tableau.ITableauCommandExecutor> ctxt) => global::Microsoft.FSharp.Control.AsyncPrimitives.Bind<global::ObmeDor.Tableau.ITableauCommandExecutor, global::System.Tuple<global::ObmeDor.Tableau.Server.TableauServerConnection, global::ObmeDor.Tableau.ITableauSession>>(ctxt, this.computation, this.binder);
        }

        /// <summary>
        /// Delayed executor creation. Each Invoke builds a new createSession computation from
        /// connectionInfo and chains CreateConnectionMapper onto it through ExecutorBinder.
        /// </summary>
        [global::System.Serializable]
        internal sealed class CreateExecutorComputation : FSharpFunc<global::Microsoft.FSharp.Core.Unit, FSharpAsync<global::ObmeDor.Tableau.ITableauCommandExecutor>>
        {
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public global::ObmeDor.Tableau.TableauCommandExecutorFactory @this;
            public global::ObmeDor.Tableau.IConnectionInfo connectionInfo;
            public override FSharpAsync<global::ObmeDor.Tableau.ITableauCommandExecutor> Invoke(global::Microsoft.FSharp.Core.Unit unitVar)
            {
                var clo1 = this.@this.createSession(this.connectionInfo);
                var clo2 = new TableauWorkflowClosures.CreateConnectionMapper(this.@this);
                var clo3 = new TableauWorkflowClosures.ExecutorBinder(clo1, clo2);
                return global::Microsoft.FSharp.Control.AsyncPrimitives.MakeAsync(clo3);
            }
        }

        /// <summary>
        /// Keeps only the session from the (connection, session) pair, for flows that need no
        /// connection object.
        /// </summary>
        [global::System.Serializable]
        internal sealed class SessionSelector : FSharpFunc<global::System.Tuple<global::ObmeDor.Tableau.Server.TableauServerConnection, global::ObmeDor.Tableau.ITableauSession>, global::ObmeDor.Tableau.ITableauSession>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal SessionSelector()
            {
            }
            public override global::ObmeDor.Tableau.ITableauSession Invoke(global::System.Tuple<global::ObmeDor.Tableau.Server.TableauServerConnection, global::ObmeDor.Tableau.ITableauSession> tupledArg) => tupledArg.Item2;
            internal static readonly SessionSelector Singleton = new SessionSelector();
        }

        /// <summary>
        /// Lists sites using only the base path and the token, with no site id, unlike the
        /// executor's calls.
        /// </summary>
        [global::System.Serializable]
        internal sealed class SitesFetcher : FSharpFunc<global::ObmeDor.Tableau.ITableauSession, FSharpAsync<FSharpList<global::ObmeDor.Tableau.Server.Site>>>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal SitesFetcher()
            {
            }
            public override FSharpAsync<FSharpList<global::ObmeDor.Tableau.Server.Site>> Invoke(global::ObmeDor.Tableau.ITableauSession session) => global::ObmeDor.Tableau.Server.Sites.sites(session.BasePath, session.AuthenticationToken);
            internal static readonly SitesFetcher Singleton = new SitesFetcher();
        }

        /// <summary>
        /// Passes the session to BindUsing as the resource and SitesFetcher as the body, using the
        /// default async builder. ITableauSession is IAsyncDisposable, as TableauSession's explicit
        /// DisposeAsync shows.
        /// </summary>
        [global::System.Serializable]
        internal sealed class AllSitesFetcher : FSharpFunc<global::ObmeDor.Tableau.ITableauSession, FSharpAsync<FSharpList<global::ObmeDor.Tableau.Server.Site>>>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal AllSitesFetcher()
            {
            }
            public override FSharpAsync<FSharpList<global::ObmeDor.Tableau.Server.Site>> Invoke(global::ObmeDor.Tableau.ITableauSession session) => global::ObmeDor.Tableau.Extensions.AsyncDisposable.BindUsing<global::ObmeDor.Tableau.ITableauSession, FSharpList<global::ObmeDor.Tableau.Server.Site>>(global::Microsoft.FSharp.Core.ExtraTopLevelOperators.DefaultAsyncBuilder, session, TableauWorkflowClosures.SitesFetcher.Singleton);
            internal static readonly AllSitesFetcher Singleton = new AllSitesFetcher();
        }

        /// <summary>
        /// Runs the session computation, then AllSitesFetcher on the session it produces.
        /// </summary>
        [global::System.Serializable]
        internal sealed class SitesBinder : FSharpFunc<global::Microsoft.FSharp.Control.AsyncActivation<FSharpList<global::ObmeDor.Tableau.Server.Site>>, global::Microsoft.FSharp.Control.AsyncReturn>
        {
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpAsync<global::ObmeDor.Tableau.ITableauSession> computation;
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<global::ObmeDor.Tableau.ITableauSession, FSharpAsync<FSharpList<global::ObmeDor.Tableau.Server.Site>>> binder;
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal SitesBinder(FSharpAsync<global::ObmeDor.Tableau.ITableauSession> computation, FSharpFunc<global::ObmeDor.Tableau.ITableauSession, FSharpAsync<FSharpList<global::ObmeDor.Tableau.Server.Site>>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }
            public override global::Microsoft.FSharp.Control.AsyncReturn Invoke(global::Microsoft.FSharp.Control.AsyncActivation<FSharpList<global::ObmeDor.Tableau.Server.Site>> ctxt) => global::Microsoft.FSharp.Control.AsyncPrimitives.Bind<FSharpList<global::ObmeDor.Tableau.Server.Site>, global::ObmeDor.Tableau.ITableauSession>(ctxt, this.computation, this.binder);
        }

        /// <summary>
        /// Lists sites from server credentials alone. It builds a ConnectionInfo with an empty site
        /// name, takes the session from createSession's pair with SessionSelector, and binds it to
        /// AllSitesFetcher.
        /// </summary>
        [global::System.Serializable]
        internal sealed class SitesComputation : FSharpFunc<global::Microsoft.FSharp.Core.Unit, FSharpAsync<FSharpList<global::ObmeDor.Tableau.Server.Site>>>
        {
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public global::ObmeDor.Tableau.TableauCommandExecutorFactory @this;
            public string server;
            public string username;
            public string password;
            public override FSharpAsync<FSharpList<global::ObmeDor.Tableau.Server.Site>> Invoke(global::Microsoft.FSharp.Core.Unit unitVar)
            {
                var clo1 = this.@this.createSession(new global::ObmeDor.Tableau.ConnectionInfo(this.server, this.username, this.password, new global::ObmeDor.Tableau.Server.SiteName("")));
                // SessionSelector drops the connection half of the pair, so only the session
                // reaches the sites step.
                var clo2 = global::ObmeDor.Tableau.Extensions.Async.map<global::System.Tuple<global::ObmeDor.Tableau.Server.TableauServerConnection, global::ObmeDor.Tableau.ITableauSession>, global::ObmeDor.Tableau.ITableauSession>(SessionSelector.Singleton, clo1);
                var clo3 = AllSitesFetcher.Singleton;
                var clo4 = new TableauWorkflowClosures.SitesBinder(clo2, clo3);
                return global::Microsoft.FSharp.Control.AsyncPrimitives.MakeAsync(clo4);
            }
        }
    }
}
