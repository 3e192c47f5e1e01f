/*
 * Scheduled action that runs the persistence cleanup job. It is a single instance, has no
 * organization, is never disabled and has no triggers. Its artifact is kept in the system settings
 * store. When an evaluation reports its condition met, the new artifact is saved first and then
 * PersistenceCleaner is started through the background runner. Condition failures are ignored.
 */
using System;
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using NodaTime;
using Serilog;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Events;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using Pelvazo.Threading;

namespace GarmeFen.Resources.Events
{
	/// <summary>
	/// This action is just about running a persistence clean-up job.
	/// </summary>
	[SingleInstance(As = new[] {typeof(PersistenceCleanupAction)})]
	public class PersistenceCleanupAction : IAction
	{
		private ISystemSettingsStore settingsStore;
		private PersistenceCleanupCondition cleanupCondition;
		private IBackgroundRunner cleanPersistenceRunner;
		private PersistenceCleanupArtifact cleanupArtifact;
		private ILogger logger;

		public PersistenceCleanupAction(ISystemSettingsStore settingsStore
			,PersistenceCleanupCondition cleanupCondition
			,IBackgroundRunner cleanPersistenceRunner
			,PersistenceCleanupArtifact cleanupArtifact
			,ILogger logger
			)
		{
			this.settingsStore = settingsStore;
			this.cleanupCondition = cleanupCondition;
			this.cleanPersistenceRunner = cleanPersistenceRunner;
			this.cleanupArtifact = cleanupArtifact;
			this.logger = logger;
		}

		public ICondition Condition => cleanupCondition;

		// When no artifact has been stored yet, the fallback holds a null result and
		// DateTime.MinValue.
		public ActionArtifact Artifact => cleanupArtifact.Value ?? new ActionArtifact(null, DateTime.MinValue);

		public Organization Organization => null;

		public IEnumerable<string> TriggerCaptions
		{
			get { yield break; }
		}

		public bool ConditionFailed { get; set; }

		public bool Disabled => false;

		public void NotifyEvaluationResults(IConditionResult conditionResult, IClock clock, ISystemResourceRepository resourceRepository)
		{
			if(conditionResult.IsConditionMet)
			{
				logger.Information("Running persistence cleanup");
				// Saves the new artifact before the cleaner starts, so the next evaluation works
				// from this run's artifact.
				settingsStore.ChangeSettings(writer => writer.Set(cleanupArtifact, conditionResult.NewArtifact));
				cleanPersistenceRunner.Run<PersistenceCleaner>(false);
			}
		}

		// Deliberately does nothing, so a failed condition neither logs nor changes state.
		public void NotifyConditionFailed(Exception exc, ISystemResourceRepository resourceRepository)
		{
		}

		public User ContextUser => InternalUsers.SystemUser;
	}
}
