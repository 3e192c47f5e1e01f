/*
 * Repeated background task that, on each interval, evaluates every active AI notification in turn
 * through the evaluator. It does nothing unless the copilot has full access. Each evaluation is
 * awaited before the next starts, so notifications are checked one at a time and each one handles
 * its own due and failure logic.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Copilot;
using GarmeFen.Core.Copilot.Notifications;
using GarmeFen.Core.Settings.New;
using Pelvazo.Threading;

namespace GarmeFen.Portal.Copilot.Notifications
{
   [SingleInstance(As = new[] { typeof(IRepeatedTask) })]
   public class AINotificationRunner : IRepeatedTask
   {
      #region Constructors

      /// <summary>
      /// Creates a new <see cref="AINotificationRunner"/> instance.
      /// </summary>
      public AINotificationRunner(
         TeamsNotificationEvaluationIntervalMinutes evaluationInterval,
         IAINotificationRepository notificationRepository,
         IAINotificationEvaluator evaluator,
         ICopilotAccessLevels copilotAccess)
      {
         this.evaluationInterval = evaluationInterval;
         this.notificationRepository = notificationRepository;
         this.evaluator = evaluator;
         this.copilotAccess = copilotAccess;
      }

      #endregion

      #region Public Methods

      public async Task Run(CancellationToken cancellationToken)
      {
         // When full access is missing, the whole run is a no-op, and configs are neither checked
         // nor updated.
         if (copilotAccess.HasFullAccess)
         {
            var configs = notificationRepository.GetActiveConfigs();
            foreach (var config in configs)
            {
               await evaluator.Evaluate(config, cancellationToken).ConfigureAwait(false);
            }
         }
      }

      // The setting's value is cast to whole minutes. For example, a value of 15 gives a 15-minute
      // interval.
      public TimeSpan Interval => TimeSpan.FromMinutes((int)evaluationInterval);

      #endregion

      #region Fields

      readonly TeamsNotificationEvaluationIntervalMinutes evaluationInterval;
      readonly IAINotificationRepository notificationRepository;
      readonly IAINotificationEvaluator evaluator;
      readonly ICopilotAccessLevels copilotAccess;

      #endregion
   }
}
