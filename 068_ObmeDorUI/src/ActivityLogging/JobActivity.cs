using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Security;
using ObmeDor.Core.Jobs;

namespace ObmeDor.UI.ActivityLogging
{
	/// <summary>
	/// A job's activity (068's activity-logging job factories make one per wrapped job; no file held it): the id, user and
	/// name of the activity it runs under, that activity's details followed by the job's result and the messages of its
	/// failure reasons (in the given cultures), and the job's start and end times.
	/// </summary>
	public class JobActivity : IActivity, IActivityTimeProvider
	{
		private readonly IActivity _activity;
		private readonly IJob _job;
		private readonly ITaskFailureReasonBuilder _failureReasonBuilder;
		private readonly CultureSet _cultures;

		public JobActivity(IActivity activity, IJob job, ITaskFailureReasonBuilder failureReasonBuilder, CultureSet cultures)
		{
			_activity = activity;
			_job = job;
			_failureReasonBuilder = failureReasonBuilder;
			_cultures = cultures;
		}

		public Guid Id => _activity.Id;

		public User User => _activity.User;

		public string Name => _activity.Name;

		public IReadOnlyList<IActivityDetail> Details => _activity.Details.Concat(JobDetails()).ToList();

		public IReadOnlyList<IActivityDetail> DetailsForTelemetry => _activity.DetailsForTelemetry.Concat(JobDetails()).ToList();

		public DateTime? StartTime => _job.StartTime;

		public DateTime? EndTime => _job.EndTime;

		private IEnumerable<IActivityDetail> JobDetails()
		{
			yield return new ActivityDetail("Result", _job.Result.ToString());
			foreach (var reason in _job.FailureReasons.Select(_failureReasonBuilder.Build).Where(r => r != null))
				yield return new ActivityDetail("Failure Reason", reason!.GetMessage(_cultures));
		}
	}
}
