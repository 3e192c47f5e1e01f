/*
 * Refreshes a Tableau datasource and waits for the server job that the refresh starts, built as a
 * chain of F# async steps. Each class holds the values one step needs and passes its result to the
 * next step through AsyncPrimitives.Bind. The entry refreshDatasource logs in through a
 * VizportalCommandExecutor, signs in to the REST API, and builds a TableauApi over both sessions.
 * refreshDatasourceWithApi then looks the datasource up through REST and then Vizportal, reads the
 * newest job, starts the Vizportal refresh, finds the job that refresh produced, and polls it
 * every 2000 ms until it is done. After sign-in every remote call and every pause goes through
 * ITableauApi; a datasource missing from either API ends the flow with
 * TableauDatasourceNotFoundException, while a refresh job that cannot be found is only logged.
 */
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using ObmeDor.Tableau.Extensions;
using ObmeDor.Tableau.Server;
using ObmeDor.Tableau.Vizportal;
using Async = ObmeDor.Tableau.Extensions.Async;

namespace ObmeDor.Tableau
{
    [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Module)]
    internal static partial class DatasourceRefreshing
    {
        /// <summary>
        /// Finds the job that a refresh started for datasourceId. When initialJob is given, only
        /// jobs created after its vo are requested, and the one sharing its vn is skipped. Up to
        /// 1000 newest jobs are fetched and each one's details are requested in parallel. The first
        /// job whose vq equals datasourceId is returned, or None when none matches.
        /// </summary>
        [CompilationArgumentCounts(new int[] { 1, 1, 1 })]
        internal static FSharpAsync<FSharpOption<Job>> findRefreshJob(ITableauApi api, FSharpOption<JobSummary> initialJob, Guid datasourceId)
        {
            // Delay defers all work until the async is started, so the jobs query is issued each
            // time the returned value runs, not when this method is called.
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<FSharpOption<Job>>(new FetchJobs(api, initialJob, datasourceId));
        }

        /// <summary>
        /// Runs the refresh against an api that is already signed in. The steps are a REST lookup
        /// of datasourceId, a Vizportal lookup by the REST result's va, a read of the newest job,
        /// the Vizportal refresh call, and the wait for the matching job. Fails with
        /// TableauDatasourceNotFoundException when either lookup yields None.
        /// </summary>
        [CompilationArgumentCounts(new int[] { 1, 1, 1, 1 })]
        internal static FSharpAsync<Unit> refreshDatasourceWithApi(ITableauApi api, Guid datasourceId, ObmeDor.Tableau.Vizportal.RefreshType refreshType, global::Serilog.ILogger logger)
        {
            // Wrapped in Delay, so nothing is requested until the caller runs the async.
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new RefreshViaRest(api, datasourceId, refreshType, logger));
        }

        /// <summary>
        /// Full entry point. It builds a new VizportalCommandExecutor from connectionInfo and logs
        /// in with it. It then signs in to the REST API with the same connection's server,
        /// username, password and site name, and runs refreshDatasourceWithApi with a TableauApi
        /// over both sessions. Each run of the returned async creates its own executor and its own
        /// sign-in.
        /// </summary>
        [CompilationArgumentCounts(new int[] { 1, 1, 1, 1 })]
        internal static FSharpAsync<Unit> refreshDatasource(global::Serilog.ILogger logger, IConnectionInfo connectionInfo, Guid datasourceId, ObmeDor.Tableau.Vizportal.RefreshType refreshType)
        {
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new LoginAndRefresh(logger, connectionInfo, datasourceId, refreshType));
        }

        /// <summary>
        /// Projects a job summary to its vn Guid. FetchJobs uses it to turn the optional initial
        /// job into the optional Guid that IsNotInitialJob compares against.
        /// </summary>
        [Serializable]
        internal sealed class JobIdSelector : FSharpFunc<JobSummary, Guid>
        {
            [DebuggerNonUserCode]
            internal JobIdSelector() { }

            public override Guid Invoke(JobSummary j)
            {
                return j.vn;
            }

            /// <summary>
            /// One shared instance is enough because the function holds no state.
            /// </summary>
            internal static readonly JobIdSelector Instance = new JobIdSelector();
        }

        /// <summary>
        /// Lazy sequence of job filters with at most one element: a CreatedAt greater-than filter
        /// on initialJob's vo when initialJob is Some, and nothing when it is None. ProgramCounter
        /// drives the states: 0 means not started, 1 means the one filter has just been yielded, 2
        /// means exhausted.
        /// </summary>
        [Serializable]
        [global::System.Runtime.InteropServices.StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto), global::System.Runtime.CompilerServices.SpecialName]
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Closure)]
        internal sealed class JobsFilterSequence : global::Microsoft.FSharp.Core.CompilerServices.GeneratedSequenceBase<JobsFilter>
        {
            /// <summary>
            /// Captured option, read on the first step; None gives an empty sequence.
            /// </summary>
            public FSharpOption<JobSummary> initialJob;
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public int ProgramCounter;
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public JobsFilter current;

            /// <summary>
            /// FetchJobs passes programCounter 0 and a null current, so enumeration starts from the
            /// beginning.
            /// </summary>
            public JobsFilterSequence(FSharpOption<JobSummary> initialJob, int programCounter, JobsFilter current)
            {
                this.initialJob = initialJob;
                this.ProgramCounter = programCounter;
                this.current = current;
            }

            /// <summary>
            /// Returns 1 when a new value was placed in current and 0 at the end. The next argument
            /// is never assigned because this sequence never yields a nested sequence.
            /// </summary>
            public override int GenerateNext(ref IEnumerable<JobsFilter> next)
            {
                switch (ProgramCounter)
                {
                    // Second call after the filter was yielded: moves to the end state and falls
                    // through to report completion.
                    case 1:
                        ProgramCounter = 2;
                        break;
                    case 2:
                        break;
                    default:
                        // An F# None is represented as null, so this test selects the Some case.
                        if (initialJob != null)
                        {
                            JobSummary job = initialJob.Value;
                            // Set before returning so that the next call takes case 1 and ends the
                            // sequence, which gives exactly one element.
                            ProgramCounter = 1;
                            current = JobsFilter.NewCreatedAt(CreatedAtOp.NewGt(job.vo));
                            return 1;
                        }
                        // None: goes straight to the end state, so ToList in FetchJobs gets an
                        // empty filter list and the jobs query has no filter.
                        ProgramCounter = 2;
                        break;
                }
                // Clearing current at the end keeps LastGenerated from returning a filter that was
                // already consumed.
                current = null;
                return 0;
            }

            /// <summary>
            /// Disposal jumps to the end state; there is nothing else to release.
            /// </summary>
            public override void Close()
            {
                ProgramCounter = 2;
            }

            /// <summary>
            /// False, because closing never has cleanup code to run for this sequence.
            /// </summary>
            public override bool CheckClose
            {
                get
                {
                    return false;
                }
            }

            public override JobsFilter LastGenerated
            {
                [DebuggerNonUserCode]
                get
                {
                    return current;
                }
            }

            /// <summary>
            /// Each enumeration restarts from state 0 with the same initialJob, so enumerating the
            /// sequence again gives the same result.
            /// </summary>
            [DebuggerNonUserCode]
            public override IEnumerator<JobsFilter> GetFreshEnumerator()
            {
                return new JobsFilterSequence(initialJob, 0, null);
            }
        }

        /// <summary>
        /// Turns an optional job into a list of zero or one element, so that Collect can drop the
        /// None results.
        /// </summary>
        [Serializable]
        internal sealed class OptionToList : FSharpFunc<FSharpOption<Job>, FSharpList<Job>>
        {
            [DebuggerNonUserCode]
            internal OptionToList() { }

            public override FSharpList<Job> Invoke(FSharpOption<Job> option)
            {
                return OptionModule.ToList(option);
            }

            internal static readonly OptionToList Instance = new OptionToList();
        }

        /// <summary>
        /// Flattens the array of optional job details from the parallel fetch into only the jobs
        /// that were found. For example, [Some a; None; Some b] becomes a, b in that order.
        /// </summary>
        [Serializable]
        internal sealed class FlattenJobOptions : FSharpFunc<FSharpOption<Job>[], IEnumerable<Job>>
        {
            [DebuggerNonUserCode]
            internal FlattenJobOptions() { }

            public override IEnumerable<Job> Invoke(FSharpOption<Job>[] source)
            {
                // Collect keeps the array order, so the later TryFind still meets the jobs in the
                // order of the original summaries, newest first.
                return SeqModule.Collect<FSharpOption<Job>, FSharpList<Job>, Job>(OptionToList.Instance, source);
            }

            internal static readonly FlattenJobOptions Instance = new FlattenJobOptions();
        }

        /// <summary>
        /// Maps a job summary to the async request for its full details, keyed by the summary's vn.
        /// The request can produce None.
        /// </summary>
        [Serializable]
        internal sealed class FetchJobDetails : FSharpFunc<JobSummary, FSharpAsync<FSharpOption<Job>>>
        {
            public ITableauApi api;

            [DebuggerNonUserCode]
            internal FetchJobDetails(ITableauApi api)
            {
                this.api = api;
            }

            public override FSharpAsync<FSharpOption<Job>> Invoke(JobSummary job)
            {
                return api.JobDetails(job.vn);
            }
        }

        /// <summary>
        /// Filter predicate that drops the summary whose vn equals the initial job's vn. When
        /// initialJobId is None, the comparison is Some against None, which is never equal, so
        /// every summary passes.
        /// </summary>
        [Serializable]
        internal sealed class IsNotInitialJob : FSharpFunc<JobSummary, bool>
        {
            public FSharpOption<Guid> initialJobId;

            [DebuggerNonUserCode]
            internal IsNotInitialJob(FSharpOption<Guid> initialJobId)
            {
                this.initialJobId = initialJobId;
            }

            public override bool Invoke(JobSummary job)
            {
                Guid jobId = job.vn;
                // Wrapping jobId in Some lets one equality check cover both shapes of
                // initialJobId. For example, initialJobId Some(A) rejects the summary with vn A
                // and keeps the one with vn B.
                FSharpOption<Guid> someJobId = FSharpOption<Guid>.Some(jobId);
                return !FSharpOption<Guid>.Equals(someJobId, initialJobId);
            }
        }

        /// <summary>
        /// Predicate for TryFind: a job matches when its vq equals the requested datasource Guid.
        /// </summary>
        [Serializable]
        internal sealed class MatchesDatasource : FSharpFunc<Job, bool>
        {
            public Guid datasourceId;

            [DebuggerNonUserCode]
            internal MatchesDatasource(Guid datasourceId)
            {
                this.datasourceId = datasourceId;
            }

            public override bool Invoke(Job job)
            {
                return Guid.Equals(job.vq, datasourceId);
            }
        }

        /// <summary>
        /// Completes an async with a value that is already known, by passing it to the
        /// continuation's success path.
        /// </summary>
        [Serializable]
        internal sealed class ReturnValue : FSharpFunc<AsyncActivation<FSharpOption<Job>>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpOption<Job> value;

            [DebuggerNonUserCode]
            internal ReturnValue(FSharpOption<Job> value)
            {
                this.value = value;
            }

            public override AsyncReturn Invoke(AsyncActivation<FSharpOption<Job>> ctxt)
            {
                return ctxt.OnSuccess(value);
            }
        }

        /// <summary>
        /// Final step of the search. It scans the fetched details in order and returns the first
        /// job whose vq equals datasourceId. It returns None when the sequence is empty or nothing
        /// matches.
        /// </summary>
        [Serializable]
        internal sealed class FindDatasourceJob : FSharpFunc<IEnumerable<Job>, FSharpAsync<FSharpOption<Job>>>
        {
            public Guid datasourceId;

            [DebuggerNonUserCode]
            internal FindDatasourceJob(Guid datasourceId)
            {
                this.datasourceId = datasourceId;
            }

            public override FSharpAsync<FSharpOption<Job>> Invoke(IEnumerable<Job> fetchAllDetails)
            {
                FSharpOption<Job> datasourceJob = SeqModule.TryFind(new MatchesDatasource(datasourceId), fetchAllDetails);
                return AsyncPrimitives.MakeAsync(new ReturnValue(datasourceJob));
            }
        }

        /// <summary>
        /// Runs the parallel detail fetch and passes its flattened result to FindDatasourceJob.
        /// </summary>
        [Serializable]
        internal sealed class BindFindJob : FSharpFunc<AsyncActivation<FSharpOption<Job>>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<IEnumerable<Job>> computation;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<IEnumerable<Job>, FSharpAsync<FSharpOption<Job>>> binder;

            [DebuggerNonUserCode]
            internal BindFindJob(FSharpAsync<IEnumerable<Job>> computation, FSharpFunc<IEnumerable<Job>, FSharpAsync<FSharpOption<Job>>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<FSharpOption<Job>> ctxt)
            {
                return AsyncPrimitives.Bind(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// Second step of findRefreshJob, working on the page of job summaries. It skips the
        /// summary whose vn is the initial job's and starts one JobDetails request for each
        /// remaining summary. It runs them all with FSharpAsync.Parallel, flattens the results and
        /// passes them to FindDatasourceJob.
        /// </summary>
        [Serializable]
        internal sealed class ProcessJobs : FSharpFunc<FSharpList<JobSummary>, FSharpAsync<FSharpOption<Job>>>
        {
            public ITableauApi api;
            public Guid datasourceId;
            public FSharpOption<Guid> initialJobId;

            [DebuggerNonUserCode]
            internal ProcessJobs(ITableauApi api, Guid datasourceId, FSharpOption<Guid> initialJobId)
            {
                this.api = api;
                this.datasourceId = datasourceId;
                this.initialJobId = initialJobId;
            }

            public override FSharpAsync<FSharpOption<Job>> Invoke(FSharpList<JobSummary> jobs)
            {
                FlattenJobOptions flatten = FlattenJobOptions.Instance;
                FSharpAsync<IEnumerable<Job>> allDetails;
                // Filter and Map are lazy, so no request is created until Parallel enumerates the
                // sequence when the async runs. With up to 1000 summaries, up to 1000 detail
                // requests are issued together.
                IEnumerable<FSharpAsync<FSharpOption<Job>>> detailRequests = SeqModule.Map(new FetchJobDetails(api), SeqModule.Filter(new IsNotInitialJob(initialJobId), jobs));
                // Parallel returns results in the same order as the requests, so the flattened
                // sequence keeps the newest-first order of the summaries.
                allDetails = Async.map(flatten, FSharpAsync.Parallel(detailRequests));
                FSharpFunc<IEnumerable<Job>, FSharpAsync<FSharpOption<Job>>> findJob = new FindDatasourceJob(datasourceId);
                return AsyncPrimitives.MakeAsync(new BindFindJob(allDetails, findJob));
            }
        }

        /// <summary>
        /// Chains the jobs page request into ProcessJobs.
        /// </summary>
        [Serializable]
        internal sealed class BindJobs : FSharpFunc<AsyncActivation<FSharpOption<Job>>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<FSharpList<JobSummary>> computation;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<FSharpList<JobSummary>, FSharpAsync<FSharpOption<Job>>> binder;

            [DebuggerNonUserCode]
            internal BindJobs(FSharpAsync<FSharpList<JobSummary>> computation, FSharpFunc<FSharpList<JobSummary>, FSharpAsync<FSharpOption<Job>>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<FSharpOption<Job>> ctxt)
            {
                return AsyncPrimitives.Bind(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// First step of findRefreshJob. It computes the initial job's vn and builds the filter
        /// list. It then requests page 1 of up to 1000 jobs, sorted by creation time newest first,
        /// and passes that page to ProcessJobs.
        /// </summary>
        [Serializable]
        internal sealed class FetchJobs : FSharpFunc<Unit, FSharpAsync<FSharpOption<Job>>>
        {
            public ITableauApi api;
            public FSharpOption<JobSummary> initialJob;
            public Guid datasourceId;

            [DebuggerNonUserCode]
            internal FetchJobs(ITableauApi api, FSharpOption<JobSummary> initialJob, Guid datasourceId)
            {
                this.api = api;
                this.initialJob = initialJob;
                this.datasourceId = datasourceId;
            }

            public override FSharpAsync<FSharpOption<Job>> Invoke(Unit unit)
            {
                // Option map: None stays None, and Some summary becomes Some of its vn.
                FSharpOption<Guid> initialJobId = OptionModule.Map(JobIdSelector.Instance, initialJob);
                FSharpAsync<FSharpList<JobSummary>> jobs;
                // Zero or one filter. With an initial job, only jobs created after its vo are
                // requested; without one, no filter is sent.
                FSharpList<JobsFilter> filter = SeqModule.ToList(new JobsFilterSequence(initialJob, 0, null));
                // Newest first, so when several jobs match the datasource, TryFind returns the
                // most recent one.
                FSharpList<JobsOrderBy> order = FSharpList<JobsOrderBy>.Cons(JobsOrderBy.NewCreatedAt(SortBy.Desc), FSharpList<JobsOrderBy>.Empty);
                // Only this one page is read, so a matching job outside the first 1000 is not
                // seen.
                int pageSize = 1000;
                int pageNumber = 1;
                jobs = api.Jobs(filter, order, pageSize, pageNumber);
                FSharpFunc<FSharpList<JobSummary>, FSharpAsync<FSharpOption<Job>>> processJobs = new ProcessJobs(api, datasourceId, initialJobId);
                return AsyncPrimitives.MakeAsync(new BindJobs(jobs, processJobs));
            }
        }

        /// <summary>
        /// Loop condition for the polling While. It stays true until the shared finished cell is
        /// set, and it is checked before each iteration.
        /// </summary>
        [Serializable]
        internal sealed class NotFinished : FSharpFunc<Unit, bool>
        {
            /// <summary>
            /// The same FSharpRef cell that MarkFinished writes; the loop body uses it to tell the
            /// loop to stop.
            /// </summary>
            public FSharpRef<bool> finished;

            [DebuggerNonUserCode]
            internal NotFinished(FSharpRef<bool> finished)
            {
                this.finished = finished;
            }

            public override bool Invoke(Unit unit)
            {
                return !finished.contents;
            }
        }

        /// <summary>
        /// Last step of the loop body: updates the shared finished flag from the latest job
        /// details.
        /// </summary>
        [Serializable]
        internal sealed class MarkFinished : FSharpFunc<FSharpOption<Job>, FSharpAsync<Unit>>
        {
            public FSharpRef<bool> finished;

            [DebuggerNonUserCode]
            internal MarkFinished(FSharpRef<bool> finished)
            {
                this.finished = finished;
            }

            public override FSharpAsync<Unit> Invoke(FSharpOption<Job> jobDetails)
            {
                // No details came back for the job, so the loop stops instead of polling a job
                // that cannot be read.
                if (null == jobDetails)
                {
                    finished.contents = true;
                    return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
                }
                else
                {
                    Job job = jobDetails.Value;
                    // Polling ends only when vr is exactly 100. Any other value, including one
                    // above 100, keeps the loop going.
                    finished.contents = job.vr == 100;
                    return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
                }
            }
        }

        /// <summary>
        /// Chains the JobDetails request into MarkFinished.
        /// </summary>
        [Serializable]
        internal sealed class BindJobStatus : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<FSharpOption<Job>> computation;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<FSharpOption<Job>, FSharpAsync<Unit>> binder;

            [DebuggerNonUserCode]
            internal BindJobStatus(FSharpAsync<FSharpOption<Job>> computation, FSharpFunc<FSharpOption<Job>, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.Bind(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// Polling step after the pause: reads the job again by its vp and passes the resulting
        /// option to MarkFinished.
        /// </summary>
        [Serializable]
        internal sealed class CheckJobStatus : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            public ITableauApi api;
            public Job job;
            public FSharpRef<bool> finished;

            [DebuggerNonUserCode]
            internal CheckJobStatus(ITableauApi api, Job job, FSharpRef<bool> finished)
            {
                this.api = api;
                this.job = job;
                this.finished = finished;
            }

            public override FSharpAsync<Unit> Invoke(Unit unit)
            {
                // The lookup uses the vp of the job found earlier, not a summary's vn.
                FSharpAsync<FSharpOption<Job>> jobDetails = api.JobDetails(job.vp);
                FSharpFunc<FSharpOption<Job>, FSharpAsync<Unit>> markFinished = new MarkFinished(finished);
                return AsyncPrimitives.MakeAsync(new BindJobStatus(jobDetails, markFinished));
            }
        }

        /// <summary>
        /// Chains the pause into the status check, so each check runs only after the sleep
        /// completes.
        /// </summary>
        [Serializable]
        internal sealed class BindPoll : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Unit, FSharpAsync<Unit>> binder;

            [DebuggerNonUserCode]
            internal BindPoll(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.Bind(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// One loop iteration: pause for 2000 through api.Sleep, then check the job's status.
        /// </summary>
        [Serializable]
        internal sealed class PollJobDetails : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            public ITableauApi api;
            public Job job;
            public FSharpRef<bool> finished;

            [DebuggerNonUserCode]
            internal PollJobDetails(ITableauApi api, Job job, FSharpRef<bool> finished)
            {
                this.api = api;
                this.job = job;
                this.finished = finished;
            }

            public override FSharpAsync<Unit> Invoke(Unit unit)
            {
                // The pause goes through the interface. TableauApi implements it with
                // FSharpAsync.Sleep, which counts milliseconds, so this waits two seconds.
                FSharpAsync<Unit> sleep = api.Sleep(2000);
                FSharpFunc<Unit, FSharpAsync<Unit>> checkStatus = new CheckJobStatus(api, job, finished);
                return AsyncPrimitives.MakeAsync(new BindPoll(sleep, checkStatus));
            }
        }

        /// <summary>
        /// Handles the result of findRefreshJob. With no job, it logs at Information level and
        /// completes normally. With a job, it polls that job until MarkFinished sets the flag.
        /// </summary>
        [Serializable]
        internal sealed class HandleRefreshJob : FSharpFunc<FSharpOption<Job>, FSharpAsync<Unit>>
        {
            public ITableauApi api;
            public Guid datasourceId;
            public global::Serilog.ILogger logger;
            public DatasourceInfo datasourceInfo;

            [DebuggerNonUserCode]
            internal HandleRefreshJob(ITableauApi api, Guid datasourceId, global::Serilog.ILogger logger, DatasourceInfo datasourceInfo)
            {
                this.api = api;
                this.datasourceId = datasourceId;
                this.logger = logger;
                this.datasourceInfo = datasourceInfo;
            }

            public override FSharpAsync<Unit> Invoke(FSharpOption<Job> refreshJob)
            {
                if (null == refreshJob)
                {
                    logger.Information("Failed to find refresh job for {DatasourceId} {DatasourceRepoId}", datasourceId, datasourceInfo.va);
                    return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
                }
                else
                {
                    Job job = refreshJob.Value;
                    // A new cell is made for each call, so repeated runs do not share loop state.
                    FSharpRef<bool> finished = new FSharpRef<bool>(false);
                    // The body is wrapped in Delay, so each iteration creates a new sleep and a
                    // new details request. Because the flag starts false, the job is always polled
                    // at least once, and each check comes 2000 ms after the previous one.
                    return ExtraTopLevelOperators.DefaultAsyncBuilder.While(new NotFinished(finished), ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new PollJobDetails(api, job, finished)));
                }
            }
        }

        /// <summary>
        /// Chains findRefreshJob into HandleRefreshJob.
        /// </summary>
        [Serializable]
        internal sealed class BindRefreshJob : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<FSharpOption<Job>> computation;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<FSharpOption<Job>, FSharpAsync<Unit>> binder;

            [DebuggerNonUserCode]
            internal BindRefreshJob(FSharpAsync<FSharpOption<Job>> computation, FSharpFunc<FSharpOption<Job>, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.Bind(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// Completes an async with unit through the success continuation.
        /// </summary>
        [Serializable]
        internal sealed class ReturnUnit : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerNonUserCode]
            internal ReturnUnit() { }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return ctxt.OnSuccess(null);
            }

            internal static readonly ReturnUnit Instance = new ReturnUnit();
        }

        /// <summary>
        /// Produces an async that returns unit; RefreshFlow uses it as its final step.
        /// </summary>
        [Serializable]
        internal sealed class ReturnUnitAsync : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            [DebuggerNonUserCode]
            internal ReturnUnitAsync() { }

            public override FSharpAsync<Unit> Invoke(Unit unit)
            {
                return AsyncPrimitives.MakeAsync(ReturnUnit.Instance);
            }

            internal static readonly ReturnUnitAsync Instance = new ReturnUnitAsync();
        }

        /// <summary>
        /// Ignores the unit result of the first computation and continues with the stored
        /// computation.
        /// </summary>
        [Serializable]
        internal sealed class SequenceRest : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation2;

            [DebuggerNonUserCode]
            internal SequenceRest(FSharpAsync<Unit> computation2)
            {
                this.computation2 = computation2;
            }

            public override FSharpAsync<Unit> Invoke(Unit unit)
            {
                return computation2;
            }
        }

        /// <summary>
        /// Runs computation1 and then part2 with its result, so the second part starts only after
        /// the first has succeeded.
        /// </summary>
        [Serializable]
        internal sealed class SequenceParts : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation1;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Unit, FSharpAsync<Unit>> part2;

            [DebuggerNonUserCode]
            internal SequenceParts(FSharpAsync<Unit> computation1, FSharpFunc<Unit, FSharpAsync<Unit>> part2)
            {
                this.computation1 = computation1;
                this.part2 = part2;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.Bind(ctxt, computation1, part2);
            }
        }

        /// <summary>
        /// Step after the Vizportal refresh call. It takes the newest job seen before the refresh
        /// and searches for a later job for this datasource. It waits for that job and then
        /// completes with unit.
        /// </summary>
        [Serializable]
        internal sealed class RefreshFlow : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            public ITableauApi api;
            public Guid datasourceId;
            public global::Serilog.ILogger logger;
            public DatasourceInfo datasourceInfo;
            /// <summary>
            /// Result of the one-job query made before the refresh; it is empty when the site had
            /// no jobs.
            /// </summary>
            public FSharpList<JobSummary> lastestJobs;

            [DebuggerNonUserCode]
            internal RefreshFlow(ITableauApi api, Guid datasourceId, global::Serilog.ILogger logger, DatasourceInfo datasourceInfo, FSharpList<JobSummary> lastestJobs)
            {
                this.api = api;
                this.datasourceId = datasourceId;
                this.logger = logger;
                this.datasourceInfo = datasourceInfo;
                this.lastestJobs = lastestJobs;
            }

            public override FSharpAsync<Unit> Invoke(Unit unit)
            {
                FSharpAsync<Unit> waitForRefresh;
                // TryHead gives None for an empty list. In that case findRefreshJob applies no
                // creation-time filter and skips no job.
                FSharpOption<JobSummary> jobSummary = ListModule.TryHead(lastestJobs);
                FSharpAsync<FSharpOption<Job>> refreshJob = findRefreshJob(api, jobSummary, datasourceId);
                FSharpFunc<FSharpOption<Job>, FSharpAsync<Unit>> handleJob = new HandleRefreshJob(api, datasourceId, logger, datasourceInfo);
                // Built as search and then handle, so polling starts only after the search has
                // finished.
                waitForRefresh = AsyncPrimitives.MakeAsync(new BindRefreshJob(refreshJob, handleJob));
                FSharpAsync<Unit> done = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(ReturnUnitAsync.Instance);
                FSharpFunc<Unit, FSharpAsync<Unit>> rest = new SequenceRest(done);
                // Sequencing with done leaves the result unchanged; the flow still ends with unit
                // after the wait.
                return AsyncPrimitives.MakeAsync(new SequenceParts(waitForRefresh, rest));
            }
        }

        /// <summary>
        /// Chains the refresh call into RefreshFlow, so the job search starts only after the
        /// refresh request completes.
        /// </summary>
        [Serializable]
        internal sealed class BindRefresh : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Unit, FSharpAsync<Unit>> binder;

            [DebuggerNonUserCode]
            internal BindRefresh(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.Bind(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// Sends the refresh through Vizportal for the datasource's vy id, then continues with
        /// RefreshFlow. It carries along the job list that was read before the call.
        /// </summary>
        [Serializable]
        internal sealed class RefreshVizportal : FSharpFunc<FSharpList<JobSummary>, FSharpAsync<Unit>>
        {
            public ITableauApi api;
            public Guid datasourceId;
            public ObmeDor.Tableau.Vizportal.RefreshType refreshType;
            public global::Serilog.ILogger logger;
            public DatasourceInfo datasourceInfo;
            public Vizportal.Datasource vizportalDatasourceInfo;

            [DebuggerNonUserCode]
            internal RefreshVizportal(ITableauApi api, Guid datasourceId, ObmeDor.Tableau.Vizportal.RefreshType refreshType, global::Serilog.ILogger logger, DatasourceInfo datasourceInfo, Vizportal.Datasource vizportalDatasourceInfo)
            {
                this.api = api;
                this.datasourceId = datasourceId;
                this.refreshType = refreshType;
                this.logger = logger;
                this.datasourceInfo = datasourceInfo;
                this.vizportalDatasourceInfo = vizportalDatasourceInfo;
            }

            public override FSharpAsync<Unit> Invoke(FSharpList<JobSummary> lastestJobs)
            {
                ITableauApi tableauApi = api;
                int vizportalId = vizportalDatasourceInfo.vy;
                // The requested refreshType is used only when the Vizportal record's wc is true;
                // otherwise Full is sent. For example, when wc is false, Full is sent whatever
                // refreshType was passed.
                ObmeDor.Tableau.Vizportal.RefreshType type = vizportalDatasourceInfo.wc ? refreshType : ObmeDor.Tableau.Vizportal.RefreshType.Full;
                FSharpAsync<Unit> refresh = tableauApi.RefreshDatasourceVizportal(vizportalId, type);
                FSharpFunc<Unit, FSharpAsync<Unit>> refreshFlow = new RefreshFlow(api, datasourceId, logger, datasourceInfo, lastestJobs);
                return AsyncPrimitives.MakeAsync(new BindRefresh(refresh, refreshFlow));
            }
        }

        /// <summary>
        /// Chains the pre-refresh jobs query into RefreshVizportal.
        /// </summary>
        [Serializable]
        internal sealed class BindRefreshJobs : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<FSharpList<JobSummary>> computation;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<FSharpList<JobSummary>, FSharpAsync<Unit>> binder;

            [DebuggerNonUserCode]
            internal BindRefreshJobs(FSharpAsync<FSharpList<JobSummary>> computation, FSharpFunc<FSharpList<JobSummary>, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.Bind(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// Handles the Vizportal lookup. None is logged and raised as
        /// TableauDatasourceNotFoundException. Some leads to reading the newest job and then
        /// starting the refresh.
        /// </summary>
        [Serializable]
        internal sealed class HandleVizportalDatasource : FSharpFunc<FSharpOption<Vizportal.Datasource>, FSharpAsync<Unit>>
        {
            public ITableauApi api;
            public Guid datasourceId;
            public ObmeDor.Tableau.Vizportal.RefreshType refreshType;
            public global::Serilog.ILogger logger;
            public DatasourceInfo datasourceInfo;

            [DebuggerNonUserCode]
            internal HandleVizportalDatasource(ITableauApi api, Guid datasourceId, ObmeDor.Tableau.Vizportal.RefreshType refreshType, global::Serilog.ILogger logger, DatasourceInfo datasourceInfo)
            {
                this.api = api;
                this.datasourceId = datasourceId;
                this.refreshType = refreshType;
                this.logger = logger;
                this.datasourceInfo = datasourceInfo;
            }

            public override FSharpAsync<Unit> Invoke(FSharpOption<Vizportal.Datasource> vizportalInfo)
            {
                if (null == vizportalInfo)
                {
                    logger.Information("Failed to find the datasource based on the repository id using the tableau vizportal API {DatasourceId} {DatasourceRepoId}", datasourceId, datasourceInfo.va);
                    // Thrown inside the async, so it shows up as a failure of the whole refresh
                    // when the caller runs it.
                    throw new TableauDatasourceNotFoundException();
                }
                else
                {
                    Vizportal.Datasource vizportalDatasource = vizportalInfo.Value;
                    FSharpAsync<FSharpList<JobSummary>> latestJobs;
                    // No filter and page size 1, so this reads only the single newest job on the
                    // site, for any datasource. That job is the reference point for finding the
                    // job the refresh creates.
                    FSharpList<JobsFilter> filter = FSharpList<JobsFilter>.Empty;
                    FSharpList<JobsOrderBy> order = FSharpList<JobsOrderBy>.Cons(JobsOrderBy.NewCreatedAt(SortBy.Desc), FSharpList<JobsOrderBy>.Empty);
                    int pageSize = 1;
                    int pageNumber = 1;
                    // Requested before the refresh, so the job that the refresh starts is newer
                    // than this one.
                    latestJobs = api.Jobs(filter, order, pageSize, pageNumber);
                    FSharpFunc<FSharpList<JobSummary>, FSharpAsync<Unit>> refresh = new RefreshVizportal(api, datasourceId, refreshType, logger, datasourceInfo, vizportalDatasource);
                    return AsyncPrimitives.MakeAsync(new BindRefreshJobs(latestJobs, refresh));
                }
            }
        }

        /// <summary>
        /// Chains the Vizportal lookup into HandleVizportalDatasource.
        /// </summary>
        [Serializable]
        internal sealed class BindVizportalInfo : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<FSharpOption<Vizportal.Datasource>> computation;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<FSharpOption<Vizportal.Datasource>, FSharpAsync<Unit>> binder;

            [DebuggerNonUserCode]
            internal BindVizportalInfo(FSharpAsync<FSharpOption<Vizportal.Datasource>> computation, FSharpFunc<FSharpOption<Vizportal.Datasource>, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.Bind(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// Handles the REST lookup of datasourceId. None is logged and raised as
        /// TableauDatasourceNotFoundException. Some leads to the Vizportal lookup by its va.
        /// </summary>
        [Serializable]
        internal sealed class HandleRestDatasourceInfo : FSharpFunc<FSharpOption<DatasourceInfo>, FSharpAsync<Unit>>
        {
            public ITableauApi api;
            public Guid datasourceId;
            public ObmeDor.Tableau.Vizportal.RefreshType refreshType;
            public global::Serilog.ILogger logger;

            [DebuggerNonUserCode]
            internal HandleRestDatasourceInfo(ITableauApi api, Guid datasourceId, ObmeDor.Tableau.Vizportal.RefreshType refreshType, global::Serilog.ILogger logger)
            {
                this.api = api;
                this.datasourceId = datasourceId;
                this.refreshType = refreshType;
                this.logger = logger;
            }

            public override FSharpAsync<Unit> Invoke(FSharpOption<DatasourceInfo> info)
            {
                if (null == info)
                {
                    logger.Information("Failed to find the datasource based on the UUID using the tableau rest API {DatasourceId}", datasourceId);
                    throw new TableauDatasourceNotFoundException();
                }
                else
                {
                    DatasourceInfo datasourceInfo = info.Value;
                    // The Vizportal lookup takes a RepositoryId, which comes from the REST
                    // result's va rather than from datasourceId.
                    FSharpAsync<FSharpOption<Vizportal.Datasource>> vizportalInfo = api.DatasourceInfoFromVizportal(datasourceInfo.va);
                    FSharpFunc<FSharpOption<Vizportal.Datasource>, FSharpAsync<Unit>> handleVizportal = new HandleVizportalDatasource(api, datasourceId, refreshType, logger, datasourceInfo);
                    return AsyncPrimitives.MakeAsync(new BindVizportalInfo(vizportalInfo, handleVizportal));
                }
            }
        }

        /// <summary>
        /// Chains the REST lookup into HandleRestDatasourceInfo.
        /// </summary>
        [Serializable]
        internal sealed class BindRestInfo : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<FSharpOption<DatasourceInfo>> computation;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<FSharpOption<DatasourceInfo>, FSharpAsync<Unit>> binder;

            [DebuggerNonUserCode]
            internal BindRestInfo(FSharpAsync<FSharpOption<DatasourceInfo>> computation, FSharpFunc<FSharpOption<DatasourceInfo>, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.Bind(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// First step of refreshDatasourceWithApi: looks the datasource up through REST by its
        /// Guid.
        /// </summary>
        [Serializable]
        internal sealed class RefreshViaRest : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            public ITableauApi api;
            public Guid datasourceId;
            public ObmeDor.Tableau.Vizportal.RefreshType refreshType;
            public global::Serilog.ILogger logger;

            [DebuggerNonUserCode]
            internal RefreshViaRest(ITableauApi api, Guid datasourceId, ObmeDor.Tableau.Vizportal.RefreshType refreshType, global::Serilog.ILogger logger)
            {
                this.api = api;
                this.datasourceId = datasourceId;
                this.refreshType = refreshType;
                this.logger = logger;
            }

            public override FSharpAsync<Unit> Invoke(Unit unit)
            {
                FSharpAsync<FSharpOption<DatasourceInfo>> restInfo = api.DatasourceInfoFromRest(datasourceId);
                FSharpFunc<FSharpOption<DatasourceInfo>, FSharpAsync<Unit>> handleRestInfo = new HandleRestDatasourceInfo(api, datasourceId, refreshType, logger);
                return AsyncPrimitives.MakeAsync(new BindRestInfo(restInfo, handleRestInfo));
            }
        }

        [Serializable]
        [global::System.Runtime.InteropServices.StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto), global::System.Runtime.CompilerServices.SpecialName]
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Closure)]
        internal sealed partial class TableauApi : ITableauApi
        {
            /// <summary>
            /// The Vizportal session; its cookieContainer and connectionInfo are passed to both
            /// Vizportal calls. In this flow the executor has already completed Login by the time a
            /// TableauApi is built.
            /// </summary>
            public VizportalCommandExecutor executor;
            /// <summary>
            /// url, siteId and authToken come from the REST sign-in response and are passed to
            /// every REST call.
            /// </summary>
            public string url;
            public Guid siteId;
            public string authToken;

            /// <summary>
            /// REST lookup by datasource Guid.
            /// </summary>
            FSharpAsync<FSharpOption<DatasourceInfo>> ITableauApi.DatasourceInfoFromRest(Guid id)
            {
                return Server.Datasource.datasource(url, siteId, authToken, id);
            }

            /// <summary>
            /// Vizportal lookup by repository id, using the executor's cookies and connection info.
            /// </summary>
            FSharpAsync<FSharpOption<Vizportal.Datasource>> ITableauApi.DatasourceInfoFromVizportal(RepositoryId id)
            {
                return DatasourceModule.datasourceByRepo(executor.cookieContainer, executor.connectionInfo, id);
            }

            FSharpAsync<Unit> ITableauApi.RefreshDatasourceVizportal(int id, Vizportal.RefreshType refreshType)
            {
                return DatasourceModule.refreshDatasource(executor.cookieContainer, executor.connectionInfo, id, refreshType);
            }

            /// <summary>
            /// REST jobs query; filter, order and paging are passed through unchanged.
            /// </summary>
            FSharpAsync<FSharpList<JobSummary>> ITableauApi.Jobs(FSharpList<JobsFilter> filter, FSharpList<JobsOrderBy> order, int pageSize, int pageNumber)
            {
                return Server.Jobs.jobs(url, siteId, authToken, filter, order, pageSize, pageNumber);
            }

            FSharpAsync<FSharpOption<Job>> ITableauApi.JobDetails(Guid id)
            {
                return Server.Jobs.job(url, siteId, authToken, id);
            }

            /// <summary>
            /// Pauses for timeout milliseconds using FSharpAsync.Sleep.
            /// </summary>
            FSharpAsync<Unit> ITableauApi.Sleep(int timeout)
            {
                return FSharpAsync.Sleep(timeout);
            }
        }

        /// <summary>
        /// Completes an async with unit through the success continuation.
        /// </summary>
        [Serializable]
        internal sealed class ReturnUnitValue : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerNonUserCode]
            internal ReturnUnitValue() { }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return ctxt.OnSuccess(null);
            }

            internal static readonly ReturnUnitValue Instance = new ReturnUnitValue();
        }

        /// <summary>
        /// Async that returns unit; SignInHandler runs it after the refresh.
        /// </summary>
        [Serializable]
        internal sealed class UnitAsync : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            [DebuggerNonUserCode]
            internal UnitAsync() { }

            public override FSharpAsync<Unit> Invoke(Unit unit)
            {
                return AsyncPrimitives.MakeAsync(ReturnUnitValue.Instance);
            }

            internal static readonly UnitAsync Instance = new UnitAsync();
        }

        /// <summary>
        /// Runs the refresh and then UnitAsync.
        /// </summary>
        [Serializable]
        internal sealed class BindUnitAsync : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Unit, FSharpAsync<Unit>> binder;

            [DebuggerNonUserCode]
            internal BindUnitAsync(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.Bind(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// Runs after the REST sign-in. It builds a TableauApi from the Vizportal executor and the
        /// response's vk, vm and vl, passed in as url, siteId and authToken. It then runs
        /// refreshDatasourceWithApi with that api.
        /// </summary>
        [Serializable]
        internal sealed class SignInHandler : FSharpFunc<AuthSignInResponse, FSharpAsync<Unit>>
        {
            public global::Serilog.ILogger logger;
            public Guid datasourceId;
            public ObmeDor.Tableau.Vizportal.RefreshType refreshType;
            public VizportalCommandExecutor executor;

            [DebuggerNonUserCode]
            internal SignInHandler(global::Serilog.ILogger logger, Guid datasourceId, ObmeDor.Tableau.Vizportal.RefreshType refreshType, VizportalCommandExecutor executor)
            {
                this.logger = logger;
                this.datasourceId = datasourceId;
                this.refreshType = refreshType;
                this.executor = executor;
            }

            public override FSharpAsync<Unit> Invoke(AuthSignInResponse response)
            {
                string url = response.vk;
                Guid siteId = response.vm;
                string authToken = response.vl;
                ITableauApi api = new TableauApi(executor, url, siteId, authToken);
                FSharpAsync<Unit> refresh = DatasourceRefreshing.refreshDatasourceWithApi(api, datasourceId, refreshType, logger);
                FSharpFunc<Unit, FSharpAsync<Unit>> done = UnitAsync.Instance;
                return AsyncPrimitives.MakeAsync(new BindUnitAsync(refresh, done));
            }
        }

        /// <summary>
        /// Chains the REST sign-in into SignInHandler.
        /// </summary>
        [Serializable]
        internal sealed class BindSignIn : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<AuthSignInResponse> computation;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<AuthSignInResponse, FSharpAsync<Unit>> binder;

            [DebuggerNonUserCode]
            internal BindSignIn(FSharpAsync<AuthSignInResponse> computation, FSharpFunc<AuthSignInResponse, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.Bind(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// Second step of refreshDatasource, after the Vizportal login: signs in to the REST API
        /// with the connection's server, username, password and site name.
        /// </summary>
        [Serializable]
        internal sealed class SignIn : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            public global::Serilog.ILogger logger;
            public IConnectionInfo connectionInfo;
            public Guid datasourceId;
            public ObmeDor.Tableau.Vizportal.RefreshType refreshType;
            public VizportalCommandExecutor executor;

            [DebuggerNonUserCode]
            internal SignIn(global::Serilog.ILogger logger, IConnectionInfo connectionInfo, Guid datasourceId, ObmeDor.Tableau.Vizportal.RefreshType refreshType, VizportalCommandExecutor executor)
            {
                this.logger = logger;
                this.connectionInfo = connectionInfo;
                this.datasourceId = datasourceId;
                this.refreshType = refreshType;
                this.executor = executor;
            }

            public override FSharpAsync<Unit> Invoke(Unit unit)
            {
                // SiteName is cast to TypedString, and its Value is passed as the site.
                FSharpAsync<AuthSignInResponse> signIn = Server.Auth.signIn(connectionInfo.Server, connectionInfo.Username, connectionInfo.Password, ((Pelvazo.Primitives.TypedString)connectionInfo.SiteName).Value);
                FSharpFunc<AuthSignInResponse, FSharpAsync<Unit>> handler = new SignInHandler(logger, datasourceId, refreshType, executor);
                return AsyncPrimitives.MakeAsync(new BindSignIn(signIn, handler));
            }
        }

        /// <summary>
        /// Chains the Vizportal login into SignIn, so the REST sign-in starts only after the login
        /// completes.
        /// </summary>
        [Serializable]
        internal sealed class BindLogin : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Unit, FSharpAsync<Unit>> binder;

            [DebuggerNonUserCode]
            internal BindLogin(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.Bind(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// First step of refreshDatasource: creates the executor and starts its login.
        /// </summary>
        [Serializable]
        internal sealed class LoginAndRefresh : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            public global::Serilog.ILogger logger;
            public IConnectionInfo connectionInfo;
            public Guid datasourceId;
            public ObmeDor.Tableau.Vizportal.RefreshType refreshType;

            [DebuggerNonUserCode]
            internal LoginAndRefresh(global::Serilog.ILogger logger, IConnectionInfo connectionInfo, Guid datasourceId, ObmeDor.Tableau.Vizportal.RefreshType refreshType)
            {
                this.logger = logger;
                this.connectionInfo = connectionInfo;
                this.datasourceId = datasourceId;
                this.refreshType = refreshType;
            }

            public override FSharpAsync<Unit> Invoke(Unit unit)
            {
                // A new executor is made for each run. TableauApi later captures this same
                // instance, so the Vizportal calls use the session from this login.
                VizportalCommandExecutor executor = new VizportalCommandExecutor(connectionInfo);
                FSharpAsync<Unit> login = executor.Login();
                FSharpFunc<Unit, FSharpAsync<Unit>> signIn = new SignIn(logger, connectionInfo, datasourceId, refreshType, executor);
                return AsyncPrimitives.MakeAsync(new BindLogin(login, signIn));
            }
        }

        /// <summary>
        /// The operations the refresh flow needs: two datasource lookups, the Vizportal refresh, a
        /// paged jobs query, a job-details query and a pause. TableauApi is the implementation
        /// built here, and after sign-in the steps depend only on this interface.
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.ObjectType)]
        internal interface ITableauApi
        {
            FSharpAsync<FSharpOption<DatasourceInfo>> DatasourceInfoFromRest(Guid p0);
            FSharpAsync<FSharpOption<Vizportal.Datasource>> DatasourceInfoFromVizportal(RepositoryId p0);
            FSharpAsync<Unit> RefreshDatasourceVizportal(int p0, Vizportal.RefreshType p1);
            /// <summary>
            /// pageSize and pageNumber select one page; the flow always asks for page 1, with size
            /// 1 before the refresh and size 1000 when searching.
            /// </summary>
            FSharpAsync<FSharpList<JobSummary>> Jobs(FSharpList<JobsFilter> p0, FSharpList<JobsOrderBy> p1, int pageSize, int pageNumber);
            FSharpAsync<FSharpOption<Job>> JobDetails(Guid p0);
            FSharpAsync<Unit> Sleep(int p0);
        }
    }
}
