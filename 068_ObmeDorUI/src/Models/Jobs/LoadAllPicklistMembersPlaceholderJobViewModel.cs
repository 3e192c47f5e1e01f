/*
 * Stands in for the picklist-loading group under the same job code, backed by the pipeline refresh
 * job cast to IJob.
 */
using System;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.Controllers.Helper.Solution;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;

namespace ObmeDor.UI.Models.Jobs
{
	public class LoadAllPicklistMembersPlaceholderJobViewModel : PlaceholderJobViewModel
	{
		public LoadAllPicklistMembersPlaceholderJobViewModel(IRefreshPipelinesJob refreshPipelinesJob)
			: base((IJob)refreshPipelinesJob)
		{
		}

		public override Enum Code => ProcessModelJobCode.LoadAllPicklistMembers;
	}
}
