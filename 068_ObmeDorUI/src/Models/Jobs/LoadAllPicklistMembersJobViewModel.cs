/*
 * Shows a group of picklist-loading jobs as one parent node. Its state comes from a
 * ParallelJobGroupStateProvider over the group, and it has one child view model per contained job.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs
{
	public class LoadAllPicklistMembersJobViewModel : JobGroupViewModel
	{
		private readonly ILoadPicklistMembersJobGroup _loadAllPicklistMemberJob;
		private readonly ITimeFormatter _timeFormatter;

		public LoadAllPicklistMembersJobViewModel(ILoadPicklistMembersJobGroup job, ITimeFormatter timeFormatter)
			: base(new ParallelJobGroupStateProvider(job), timeFormatter)
		{
			_loadAllPicklistMemberJob = job;
			// Kept because each child view model built in ChildJobs needs the same formatter the
			// base receives.
			_timeFormatter = timeFormatter;
		}

		public override string Id => GetType().ToString();

		public override Enum Code => ProcessModelJobCode.LoadAllPicklistMembers;

		/// <summary>
		/// The projection is lazy, so every enumeration builds fresh child view models from the
		/// group's current LoadPicklistJobs.
		/// </summary>
		public override IEnumerable<IJobViewModelTreeNode> ChildJobs
			=> _loadAllPicklistMemberJob.LoadPicklistJobs.Select(j => new LoadPicklistMembersJobViewModel(j, _timeFormatter));
	}
}
