/*
 * Decides whether any resource watched by a ResourceChangedEvent was modified since the event last
 * fired. The artifact carries the last-fired UTC time. On the first evaluation it is only seeded
 * with the current time. After that, each resource is read as the system user, and the condition
 * is met as soon as one resource's Modified time falls between the last-fired time and now. When
 * the condition is met, the artifact moves forward to now; otherwise it keeps the old time, so the
 * next check covers a longer window.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Events;
using GarmeFen.Core.Security;

namespace GarmeFen.Resources.Events
{
	/// <summary>
	/// Evaluates ResourceChangedEvents
	/// </summary>
	[SingleInstance(As = new[] { typeof(IConditionEvaluator<ResourceChangedEvent>) })]
	public class ResourceChangedEventEvaluator : IConditionEvaluator<ResourceChangedEvent>
	{
		/// <summary>
		/// Evaluates the specified <see cref="ResourceChangedEvent"/>
		/// </summary>
		/// <param name="condition">The condition to evaluate</param>
		/// <param name="args">Artifact from the previous evaluation</param>
		/// <returns>True if the specified <see cref="ResourceChangedEvent"/> is met; otherwise, false.</returns>
		[Pure]
		public IConditionResult Evaluate(ResourceChangedEvent condition, ActionArtifact args)
		{
			args = args ?? new ActionArtifact();
			if(args.EvaluationResult.HasValue && !(args.EvaluationResult.Value is DateTime))
				throw new ArgumentException("args.EvaluationResult.Value must be null or a DateTime");

			var result = new ResourceChangedEventEvaluationResult
			{
				IsConditionMet = false,
				ResourceModifiedTimeInfos = new List<ResourceModifiedTimeInfo>()
			};

			var now = DateTime.UtcNow;

			// First run: there is nothing to compare against, so store now and report no
			// last-fired time.
			if(!args.EvaluationResult.HasValue)
			{
				result.NewArtifact.EvaluationResult.Value = now;
				result.FailReason = ResourceChangedEventEvaluationFailReason.NoLastFiredTime;
				return result;
			}

			var lastFired = (DateTime)args.EvaluationResult.Value;
			result.LastFiredTime = lastFired;
			using(new SystemUserContext())
			{
				foreach(var resourceRef in condition.Resources)
				{
					var resource = SecureResourceService.Static.GetResourceForRead(resourceRef.Id, User.CurrentUser);
					// Resources that cannot be read are skipped and are not recorded.
					if(resource == null)
						continue;
					result.ResourceModifiedTimeInfos.Add(
						new ResourceModifiedTimeInfo(resource.NameConflictFolderPath, resource.Modified));

					// Last fired 10:00, now 10:05, modified 10:03: the condition is met and the
					// new artifact holds 10:05. Resources after the first match are neither
					// checked nor recorded.
					if(!resource.Modified.FallsWithin(lastFired, now))
						continue;

					result.NewArtifact.EvaluationResult.Value = now;
					result.IsConditionMet = true;

					return result;
				}
			}

			// Keeping lastFired means the next window still starts at the last firing.
			result.NewArtifact.EvaluationResult.Value = lastFired;
			result.FailReason = ResourceChangedEventEvaluationFailReason.NoResourcesHaveChanged;

			return result;
		}
	}
}
