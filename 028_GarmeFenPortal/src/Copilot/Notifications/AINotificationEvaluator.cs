/*
 * Decides whether a user's AI notification should fire and posts the outcome to a Teams
 * conversation. Evaluate reads the previous verdict, then GetEvaluationResult runs the owner's
 * analysis through the chat model when a retry, the schedule or data changes call for it, and
 * saves the verdict. ShouldNotify applies the condition type's rule before NotifyInTeams is
 * called. A missing user or analysis disables the notification at once. Other errors are saved as
 * failed evaluations and stamp FailingSince, and the notification is disabled once failures pile
 * up over days. TestEvaluate runs the same query and message path without schedule checks or
 * saving.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Newtonsoft.Json;
using NCrontab;
using Serilog;
using Serilog.Events;
using SerilogTracing;
using Pelvazo.Exceptions;
using GarmeFen.Core.Copilot;
using GarmeFen.Core.Copilot.Notifications;
using GarmeFen.Core.Copilot.TokenLimiting;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Copilot.TeamsBot;
using GarmeFen.Resources;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.DataSources;
using Pelvazo.Query.Connections;
using Pelvazo.Query;
using Pelvazo.Text;
using Pelvazo.Time;
using Pelvazo.Web.Core.Copilot;
using Microsoft.Extensions.AI;

namespace GarmeFen.Portal.Copilot.Notifications
{
   /// <summary>
   /// Registered as one shared instance. All fields are readonly, so per-evaluation data lives in
   /// locals, the repository and the run-as override set during GetEvaluationResult.
   /// </summary>
   [SingleInstance(As = new[] { typeof(IAINotificationEvaluator) })]
   public class AINotificationEvaluator : IAINotificationEvaluator
   {
      #region Constructors

      /// <summary>
      /// Creates a new <see cref="AINotificationEvaluator"/> instance.
      /// </summary>
      public AINotificationEvaluator(
         IUserDirectory users,
         IAmoDataManagerFactory amoDataManagerFactory,
         IAINotificationRepository notificationRepository,
         Pelvazo.Web.Core.Copilot.ICopilotClientProvider copilotClient,
         IAnalysisCopilotTools analysisTools,
         ISecureResourceService resourceService,
         ICopilotAccessLevels copilotAccess,
         ITeamsAiNotificationSender teamsNotificationSender,
         ICanQueryService canQuery,
         ITokenUsageTracker tokenUsageTracker,
         IClock clock,
         ILogger logger)
      {
         this.users = users;
         this.amoDataManagerFactory = amoDataManagerFactory;
         this.notificationRepository = notificationRepository;
         this.copilotClient = copilotClient;
         this.analysisTools = analysisTools;
         this.resourceService = resourceService;
         this.copilotAccess = copilotAccess;
         this.teamsNotificationSender = teamsNotificationSender;
         this.canQuery = canQuery;
         this.tokenUsageTracker = tokenUsageTracker;
         this.clock = clock;
         this.logger = logger;
      }

      #endregion

      #region Public Methods

      public async Task Evaluate(AINotificationConfig config, CancellationToken cancellationToken)
      {
         var activity = logger.ForContext("Notification", config, destructureObjects: true)
            .StartActivity(LogEventLevel.Debug, "Evaluating AI notification");

         // A transition compares with the last successful verdict, read before this evaluation
         // saves its own.
         var previous = config.ConditionType == AINotificationConditionType.Transition ? notificationRepository.GetLatestSuccessfulEvaluation(config.Id) : null;

         // A null result means nothing ran or the run failed, and ShouldNotify then returns false.
         var result = await GetEvaluationResult(config, cancellationToken, activity)
            .ConfigureAwait(false);

         if (ShouldNotify(config, result, previous))
         {
            await NotifyInTeams(config, result, cancellationToken)
               .ConfigureAwait(false);
         }
      }

      #endregion

      #region Private Methods

      /// <summary>
      /// Returns EvaluationResult if an evaluation was run, null otherwise
      /// </summary>
      async Task<EvaluationResult?> GetEvaluationResult(
         AINotificationConfig config,
         CancellationToken cancellationToken,
         LoggerActivity activity)
      {
         // Exceptions are handled here rather than thrown, so one broken notification doesn't stop
         // the caller from evaluating others. DisableNotification can still throw from inside a
         // catch block.
         try
         {
            var user = GetNotificationOwner(config);
            // Queries made during evaluation run as the notification owner. The override is
            // cleared in finally on every path, including the early token-limit return.
            SecurityContextHelper.RunQueryAsUserOverride = user;

            // Returning here skips the UpdateConfig below, so LastChecked keeps its old value and
            // the schedule is still due on the next pass.
            if (tokenUsageTracker.GetTokenUsage(user).TokenLimitReached)
            {
               // Skip evaluation because user has reached token limit
               return null;
            }

            var resource = GetAnalysisForEvaluation(config, user);
            EvaluationResult? result = null;
            // A retry shortly after a failure bypasses both the schedule and the transition check.
            // For example, if FailingSince is 10:00 and it is now 10:03, 3 minutes is under 5, so
            // the query runs again. With no schedule, every pass is a candidate, and the condition
            // type still decides.
            if (ShouldRetryAfterFailure(config) || ((IsDueToEvaluate(config) || config.Schedule.IsNullOrEmpty()) && ShouldRunQueryForConditionType(config, resource)))
            {
               result = await EvaluateAnalysisResults(resource, config, user, cancellationToken)
                  .ConfigureAwait(false);

               SaveResult(config, result);
            }

            // This runs whether or not the query ran, so any pass without an exception moves
            // LastChecked forward and clears FailingSince.
            notificationRepository.UpdateConfig(config with { LastChecked = clock.UtcNow, FailingSince = null });
            return result;
         }
         catch (MissingUserException ex)
         {
            // A missing owner can't recover, so the notification is disabled right away without
            // the failure counting.
            logger.ForContext("Notification", config, destructureObjects: true).Warning(
               "Disabling AI notification because user {NotificationUserId} couldn't be found",
               config.UserId);

            await DisableNotification(config, ex.Message, cancellationToken)
               .ConfigureAwait(false);

            activity.Complete(LogEventLevel.Warning, ex);
         }
         catch (MissingAnalysisException ex)
         {
            logger.ForContext("Notification", config, destructureObjects: true).Warning(
               "Disabling AI notification because analysis couldn't be found");

            await DisableNotification(config, ex.Message, cancellationToken)
               .ConfigureAwait(false);

            activity.Complete(LogEventLevel.Warning, ex);
         }
         catch (Exception ex)
         {
            // The error row is saved before the failure check, so it counts toward the failure
            // thresholds.
            SaveErrorResult(config, ex);
            await DisableIfFailingTooMuch(config, cancellationToken).ConfigureAwait(false);

            activity.Complete(LogEventLevel.Warning, ex);
         }
         finally
         {
            SecurityContextHelper.RunQueryAsUserOverride = null;
         }

         return null;
      }

      /// <summary>
      /// Returns true if the evaluation should be retried after just failing
      /// </summary>
      bool ShouldRetryAfterFailure(AINotificationConfig config)
      {
         if (config.FailingSince == null)
         {
            return false;
         }

         var timeFailing = clock.UtcNow - config.FailingSince;
         // Only failures in the last five minutes trigger an immediate retry. After that,
         // evaluation waits for the schedule again.
         return timeFailing < RetryWithinTimeSpan;
      }

      /// <summary>
      /// Returns true if the configured schedule indicates it's time to evaluate
      /// </summary>
      bool IsDueToEvaluate(AINotificationConfig config)
      {
         if (config.Schedule.IsNotEmpty())
         {
            // Before the first check, the creation time acts as the last check, so a new
            // notification becomes due at the first cron occurrence after it was created.
            var lastChecked = config.LastChecked ?? config.Created;

            // The cron expression is worked out in the notification's time zone. For example, with
            // "0 9 * * *" and a last check at 08:00 local, the next occurrence is 09:00, and at
            // 09:05 local the notification is due. An unknown time zone ID or a bad expression
            // throws, and that counts as an ordinary failure.
            var schedule = CrontabSchedule.Parse(config.Schedule);
            var timeZone = TimeZoneInfo.FindSystemTimeZoneById(config.TimeZoneId);
            var lastCheckedTimeZoned = TimeZoneInfo.ConvertTimeFromUtc(lastChecked.UtcDateTime, timeZone);
            var nextScheduledCheck = schedule.GetNextOccurrence(lastCheckedTimeZoned);
            var nowTimeZoned = TimeZoneInfo.ConvertTimeFromUtc(clock.UtcNow, timeZone);
            return nextScheduledCheck <= nowTimeZoned;
         }

         // An empty schedule is never "due". The caller treats an empty schedule as "always
         // evaluate" instead.
         return false;
      }

      /// <summary>
      /// Returns true if the query should be run for the notification's condition type
      /// </summary>
      bool ShouldRunQueryForConditionType(AINotificationConfig config, Analysis resource) =>
         config.ConditionType switch
         {
            AINotificationConditionType.State => true,
            AINotificationConditionType.Transition => QueryResultsCouldHaveChanged(config, resource),
            _ => throw new InvalidOperationException()
         };

      /// <summary>
      /// Returns true if the query results could have changed since the last check
      /// </summary>
      bool QueryResultsCouldHaveChanged(AINotificationConfig config, Analysis resource)
      {
         // A transition only needs a new query if the analysis definition or its cube changed
         // since the last check. Otherwise the verdict could not have changed.
         DateTimeOffset compareToWhen = config.LastChecked ?? config.Created;
         // When the cube time is unavailable, it is treated as the earliest possible time, so only
         // the analysis's own Modified time can trigger a run.
         return resource.Properties.Modified > compareToWhen
            || (CubeLastUpdated(resource) ?? DateTimeOffset.MinValue) > compareToWhen;
      }

      /// <summary>
      /// Gets the last updated time of the analysis cube
      /// </summary>
      DateTime? CubeLastUpdated(Analysis resource) =>
         amoDataManagerFactory.Create(resource.Connection)?.FetchCubeLastUpdated();

      /// <summary>
      /// Runs the analysis, checks the condition and notifies in teams, but doesn't save the result.
      /// </summary>
      public async Task TestEvaluate(AINotificationConfig config, CancellationToken cancellationToken)
      {
         // Errors are logged and then rethrown, so the caller of a test sees the failure.
         using var activity = logger.ForContext("Notification", config, destructureObjects: true)
            .StartActivity("Testing AI notification");

         try
         {
            // Token limits, schedule, transition rules and saving are all skipped, and Teams
            // receives the message whether or not the condition was met.
            var user = GetNotificationOwner(config);
            var resource = GetAnalysisForEvaluation(config, user);
            var result = await EvaluateAnalysisResults(resource, config, user, cancellationToken)
               .ConfigureAwait(false);

            await NotifyInTeams(config, result, cancellationToken)
               .ConfigureAwait(false);
         }
         catch (Exception ex)
         {
            activity.Complete(LogEventLevel.Warning, ex);
            throw;
         }
      }

      /// <summary>
      /// Returns the notification owner
      /// </summary>
      User GetNotificationOwner(AINotificationConfig config) =>
         users.GetUser(config.UserId) ?? throw new MissingUserException(config);

      /// <summary>
      /// Returns the analysis to evaluate, ensuring it can be queried
      /// </summary>
      Analysis GetAnalysisForEvaluation(AINotificationConfig config, User user)
      {
         // This is thrown as a general evaluator exception, so it counts toward the failure
         // thresholds rather than disabling the notification at once.
         if (!copilotAccess.CanAccessData)
         {
            throw new NotificationEvaluatorException("Copilot data access not enabled.", CopilotText.Error_NoDataAccess);
         }

         // A resource that is missing, unreadable by the owner or not an Analysis leads to
         // MissingAnalysisException, which disables the notification. Only CopilotEnabled being
         // explicitly false is rejected, so absent Properties pass through.
         var analysis =
            resourceService.GetResourceForRead(config.ResourceId, user) is Analysis resource
               ? resource.Properties is { CopilotEnabled: false }
                  ? throw new NotificationEvaluatorException(
                     $"Analysis with ID {config.ResourceId} is not copilot-enabled.",
                     CopilotText.Error_NotCopilotEnabled)
               : resource
            : throw new MissingAnalysisException(config);

         // The connection check runs after the resource check, so queries only reach an analysis
         // the owner is allowed to read.
         canQuery.EnsureCanQuery(analysis.Connection);
         return analysis;
      }

      #endregion

      #region Evaluation

      // The model's reply is parsed into this shape. Response defaults to an empty string so the
      // Teams message never interpolates null.
      record EvaluationResult
      {
         public bool ConditionMet { get; init; }
         public string Response { get; init; } = "";
      }

      static readonly TimeSpan RetryWithinTimeSpan = TimeSpan.FromMinutes(5);
      // Disabling starts only after two days of failing. It needs at least ten errors in that
      // time, or three once seven days have passed. For example, four errors after three days
      // keeps the notification on, and four errors after eight days disables it.
      static readonly TimeSpan ShortTermFailureTimeSpan = TimeSpan.FromDays(2);
      const int ShortTermFailureCount = 10;
      static readonly TimeSpan LongerTermFailureTimeSpan = TimeSpan.FromDays(7);
      const int LongerTermFailureCount = 3;

      async Task<EvaluationResult> EvaluateAnalysisResults(
         Analysis resource,
         AINotificationConfig config,
         User user,
         CancellationToken cancellationToken)
      {
         string? reportObject = analysisTools.EvaluateAnalysis(resource);
         using var client = copilotClient.ForNotificationEvaluation();

         // The conversation is built to look as if the assistant already called GetAnalysisResults
         // and got the report back. The matching "call-0" IDs link the call to its result, so the
         // model answers the user's condition prompt from the data without a real tool round trip.
         var response = await client.GetResponseAsync<EvaluationResult>(
            [
               new ChatMessage(ChatRole.User, config.ConditionPrompt),
               new ChatMessage(ChatRole.Assistant, [
                  new FunctionCallContent("call-0", "GetAnalysisResults")
               ]),
               new ChatMessage(ChatRole.Tool, [
                  new FunctionResultContent("call-0", reportObject)
               ])
            ],
            cancellationToken: cancellationToken
         ).ConfigureAwait(false);

         // Usage is recorded on every successful call. Missing counts are passed as null, and the
         // next evaluation's limit check depends on this total.
         tokenUsageTracker.UpdateTokenUsage(user, new TokenUsageUpdate(
            response.Usage?.InputTokenCount,
            response.Usage?.CachedInputTokenCount,
            response.Usage?.OutputTokenCount));

         return response.Result;
      }

      void SaveResult(AINotificationConfig config, EvaluationResult result)
      {
         // No Response text is stored. Only the verdict is kept, which is what a later transition
         // reads back as the previous evaluation.
         notificationRepository.AddEvaluation(
            new AINotificationEvaluation
            {
               ConfigId = config.Id,
               RunAt = clock.UtcNow,
               ConditionMet = result.ConditionMet
            });
      }

      void SaveErrorResult(AINotificationConfig config, Exception ex)
      {
         // A null ConditionMet together with Error marks a failed run. Localized exceptions give
         // their log message instead of the user-facing text.
         notificationRepository.AddEvaluation(
            new AINotificationEvaluation
            {
               ConfigId = config.Id,
               ConditionMet = null,
               RunAt = clock.UtcNow,
               Error = ex is LocalizedException localizedEx ? localizedEx.LogMessage : ex.Message
            });
      }

      bool ShouldNotify(AINotificationConfig config, [NotNullWhen(true)] EvaluationResult? result, AINotificationEvaluation? previous)
      {
         // For transitions, a missing previous verdict such as the first successful run gives no
         // notification. Firing needs a saved false followed by a true.
         return result?.ConditionMet == true &&
            config.ConditionType switch
            {
               // If the condition is "ongoing" we want to notify every time it is met
               AINotificationConditionType.State => true,

               // If the condition is "the next time..." we only want to notify if it was false in the previous evaluation
               AINotificationConditionType.Transition => previous is { ConditionMet: false },
               _ => false
            };
      }

      #endregion

      #region Notification

      async Task NotifyInTeams(AINotificationConfig config, EvaluationResult result, CancellationToken cancellationToken)
      {
         try
         {
            // A failed send is logged and swallowed, so it doesn't count as an evaluation failure
            // or reset anything. The verdict has already been saved.
            await teamsNotificationSender.SendNotification(
               config.Environment,
               config.TeamsConversationId!,
               config.UserId,
               [result.ConditionMet ? $"Condition met. {result.Response}" : $"Condition wasn't met. {result.Response}"],
               [],
               cancellationToken
            ).ConfigureAwait(false);
         }
         catch (Exception ex)
         {
            logger.ForContext("Notification", config, destructureObjects: true)
               .Warning(ex, "Failed to send notification to Teams");
         }
      }

      #endregion

      #region Failures

      async Task DisableIfFailingTooMuch(AINotificationConfig config, CancellationToken cancellationToken)
      {
         // The first failure only stamps FailingSince. Thresholds are measured from that moment on
         // later failures.
         if (config.FailingSince is { } failingSince)
         {
            var timeFailing = clock.UtcNow - failingSince;
            if (timeFailing >= ShortTermFailureTimeSpan)
            {
               // Only error rows since FailingSince count. Successful rows in that window are
               // ignored.
               var recentEvaluations = notificationRepository.GetRecentEvaluationsByConfigId(config.Id, failingSince)
                  .Where(e => e.Error.IsNotEmpty()).ToArray();

               if (recentEvaluations.Length >= ShortTermFailureCount || (timeFailing >= LongerTermFailureTimeSpan && recentEvaluations.Length >= LongerTermFailureCount))
               {
                  logger.ForContext("Notification", config, destructureObjects: true)
                     .Warning("Disabling AI notification after {FailureCount} failures over {FailureDuration:d\\.h\\:mm} days", recentEvaluations.Length, timeFailing);

                  var reason = await SummarizeRecentFailures(recentEvaluations, timeFailing, cancellationToken)
                     .ConfigureAwait(false);

                  await DisableNotification(config, reason, cancellationToken)
                     .ConfigureAwait(false);
               }
            }
         }
         else
         {
            // This is saved on a copy of the config as it was before the attempt.
            notificationRepository.UpdateConfig(config with { FailingSince = clock.UtcNow });
         }
      }

      async Task<string> SummarizeRecentFailures(IReadOnlyList<AINotificationEvaluation> results, TimeSpan failingFor, CancellationToken cancellationToken)
      {
         var baseMessage = $"Evaluation has been failing for {failingFor.TotalDays} days.";
         try
         {
            // Identical error lines are sent once, which keeps repeated failures from filling the
            // prompt.
            var errors = string.Join("\n", results.Select(r => "- " + r.Error).Distinct());
            using var client = copilotClient.ForSummarizing();

            var response = await client.GetResponseAsync(
                  "Summarize the following error messages into 1 or 2 sentences:\n\n" + errors,
                  cancellationToken: cancellationToken)
               .ConfigureAwait(false);

            return baseMessage + " " + response.Text;
         }
         catch
         {
            // If summarizing fails, just use the base message
            return baseMessage;
         }
      }

      // Used both for immediate disables and for the failure thresholds. The reason text ends up
      // in the Teams message.
      async Task DisableNotification(AINotificationConfig config, string reason, CancellationToken cancellationToken)
      {
         // The disabled stamp is saved before the message is sent, so the notification stays
         // disabled even if sending throws.
         notificationRepository.UpdateConfig(config with { Disabled = clock.UtcNow });

         await teamsNotificationSender.SendNotification(
            config.Environment,
            config.TeamsConversationId!,
            config.UserId,
            ["Notification for \"" + config.ConditionPrompt + "\" has been disabled: " + reason],
            [],
            cancellationToken
         ).ConfigureAwait(false);
      }

      #endregion

      #region Fields

      readonly IUserDirectory users;
      readonly IAmoDataManagerFactory amoDataManagerFactory;
      readonly IAINotificationRepository notificationRepository;
      readonly Pelvazo.Web.Core.Copilot.ICopilotClientProvider copilotClient;
      readonly IAnalysisCopilotTools analysisTools;
      readonly ISecureResourceService resourceService;
      readonly ICopilotAccessLevels copilotAccess;
      readonly ITeamsAiNotificationSender teamsNotificationSender;
      readonly ICanQueryService canQuery;
      readonly ITokenUsageTracker tokenUsageTracker;
      readonly IClock clock;
      readonly ILogger logger;

      #endregion
   }
}
