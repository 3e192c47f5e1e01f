/*
 * Decides whether a recurring scheduled event should fire now. The artifact carries the last
 * trigger as an Instant, and older DateTime artifacts are converted to an Instant in place first.
 * The first evaluation only records the current instant. After that, the event fires when the
 * current local time in the event's zone lies inside its active range and the recurrence rule,
 * checked against a scheduler appointment built from the condition, says it is due. On firing, the
 * artifact moves forward to now; otherwise it keeps the previous trigger.
 */
using System;
using System.Diagnostics.Contracts;
using Autofac.AttributeExtensions;
using NodaTime;
using GarmeFen.Core.Resources.Events;
using Appointment = DevExpress.XtraScheduler.Appointment;

namespace GarmeFen.Resources.Events
{
	[SingleInstance(As = new[] { typeof(IConditionEvaluator<ScheduledEvent>) })]
	public class ScheduledEventEvaluator : IConditionEvaluator<ScheduledEvent>
	{
		readonly IClock clock;

		public ScheduledEventEvaluator(IClock clock)
		{
			this.clock = clock;
		}

		[Pure]
		public IConditionResult Evaluate(ScheduledEvent condition, ActionArtifact args)
		{
			var instant = clock.GetCurrentInstant();
			// Runs before the type check, so a stored DateTime passes as an Instant. A null args
			// is left for the next line to handle.
			ConvertEvaluationResultIfOldType(args);

			args = args ?? new ActionArtifact();
			if(args.EvaluationResult.HasValue && !(args.EvaluationResult.Value is Instant))
				throw new ArgumentException("oldArtifact must be null or a Instant");

			var result = new ConditionResult
			{
				IsConditionMet = false
			};

			var nowTimeZoned = instant.InZone(condition.TimeZone).LocalDateTime;

			var lastTriggered = args.EvaluationResult.Value as Instant?;
			if(lastTriggered.HasValue)
			{
				// Both the current time and the last trigger are turned into local times in the
				// event's zone before the recurrence comparison.
				if(BetweenNowAndEndTime(condition, nowTimeZoned) && EvaluateRecurrenceEvent(condition, nowTimeZoned, lastTriggered.Value.InZone(condition.TimeZone).LocalDateTime))
				{
					result.IsConditionMet = true;
					lastTriggered = instant;
				}
			}
			else
			{
				lastTriggered = instant;
			}

			result.NewArtifact.EvaluationResult.Value = lastTriggered;
			return result;
		}

		static void ConvertEvaluationResultIfOldType(ActionArtifact args)
		{
			if(args == null || !args.EvaluationResult.HasValue)
				return;
			var oldValue = args.EvaluationResult.Value;
			// An Instant is kept as it is. A DateTime is turned to UTC first, with Local and
			// Unspecified kinds treated as local time, because FromDateTimeUtc needs a UTC kind.
			args.EvaluationResult.Value = (oldValue as Instant?) ?? Instant.FromDateTimeUtc(((DateTime)oldValue).ToUniversalTime());
		}

		static bool BetweenNowAndEndTime(ScheduledEvent condition, LocalDateTime nowTimeZoned)
		{
			// The end bound applies only for EndByDate ranges. Other ranges are limited only by
			// the start.
			return nowTimeZoned >= condition.StartDateTime && (condition.RecurrenceRange != RecurrenceRange.EndByDate || nowTimeZoned <= condition.EndDateTime);
		}

		static bool EvaluateRecurrenceEvent(ScheduledEvent condition, LocalDateTime nowTimeZoned,
			LocalDateTime lastTriggered)
		{
			// The appointment is only a recurrence pattern for CheckShouldFire, and it is disposed
			// after each check. End is always set, and the range decides whether it is used.
			using (var apt = new Appointment(DevExpress.XtraScheduler.AppointmentType.Pattern))
			{
				apt.RecurrenceInfo.Start = condition.StartDateTime.ToDateTimeUnspecified();
				apt.RecurrenceInfo.End = condition.EndDateTime.ToDateTimeUnspecified();
				apt.RecurrenceInfo.Range = condition.RecurrenceRange.ToDevExRecurrenceRange();
				if(condition.RecurrenceRange == RecurrenceRange.OccurrenceCount)
				{
					// OccurrenceCount is copied only when the range counts occurrences.
					apt.RecurrenceInfo.OccurrenceCount = condition.OccurrenceCount;
				}

				if(condition.RecurrenceEvent.CheckShouldFire(nowTimeZoned, apt, lastTriggered))
					return true;
			}

			return false;
		}
	}
}
