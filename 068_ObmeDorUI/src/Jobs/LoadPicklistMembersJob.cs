/*
 * Refreshes the picklist members of a single pipeline for the current model resource. A failure is
 * kept on the job instead of escaping, and IsInError reports it afterwards.
 */
using Serilog;

using System;
using System.Threading;
using System.Threading.Tasks;

using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.Controllers.Helper;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Jobs
{
	public class LoadPicklistMembersJob : PipelineJob, ILoadPicklistMembersJob
	{
		private readonly IPicklistMemberRefresher _picklistMemberRefresher;
		private readonly IModelResource _modelResource;

		public LoadPicklistMembersJob(IPicklistMemberRefresher picklistMemberRefresher, IModelResource modelResource, IPipeline pipeline)
			: base(pipeline)
		{
			_picklistMemberRefresher = picklistMemberRefresher;
			_modelResource = modelResource;
		}

		public override JobErrorBehavior ErrorBehavior { get { return JobErrorBehavior.Continue; } }

		protected override async Task PerformActionForPipeline(ILogger logger, CancellationToken cancellationToken)
		{
			try
			{
				// The model resource id selects whose picklist is refreshed, and the refresher
				// gets a time span of one minute.
				await _picklistMemberRefresher.RefreshPicklistMembers(_modelResource.Id, Pipeline, TimeSpan.FromMinutes(1));
			}
			catch (Exception exception)
			{
				// Catching here lets the task finish normally, so a refresh failure surfaces only
				// through Exception and IsInError.
				Exception = exception;
			}
		}

		/// <summary>
		/// Stays null until a refresh fails. Only this job can set it.
		/// </summary>
		public Exception Exception { get; private set; }

		protected override bool IsInError => Exception != null;
	}
}
