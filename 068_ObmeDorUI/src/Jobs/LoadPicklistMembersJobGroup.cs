/*
 * Groups one picklist-loading job per qualifying pipeline under a bootstrapping parent. The
 * children are built from the model's pipelines when CreateChildren runs, and BootstrappedChildren
 * exposes that same list.
 */
using Serilog;

using System.Collections.Generic;
using System.Linq;

using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.Controllers.Helper;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Jobs
{
	public class LoadPicklistMembersJobGroup : BootstrappingJob, ILoadPicklistMembersJobGroup
	{
		private readonly IPicklistMemberRefresher _picklistMemberRefresher;
		private readonly IReadOnlyModel _model;
		private readonly IModelResource _modelResource;
		private readonly bool _automaticPipelinesOnly;

		public LoadPicklistMembersJobGroup(IPicklistMemberRefresher picklistMemberRefresher, IReadOnlyModel model, IModelResource modelResource,
			bool automaticPipelinesOnly)
		{
			_picklistMemberRefresher = picklistMemberRefresher;
			_model = model;
			_modelResource = modelResource;
			_automaticPipelinesOnly = automaticPipelinesOnly;
			// An empty list here keeps LoadPicklistJobs and BootstrappedChildren non-null before
			// CreateChildren has run.
			LoadPicklistJobs = new List<ILoadPicklistMembersJob>();
		}

		/// <summary>
		/// ToList fixes the children at creation time, and each call replaces the previous list.
		/// </summary>
		protected override void CreateChildren(ILogger logger) => LoadPicklistJobs = PicklistPipelines().Select(picklistPipeline =>
			new LoadPicklistMembersJob(_picklistMemberRefresher, _modelResource, picklistPipeline)).ToList();

		/// <summary>
		/// A pipeline qualifies only when its picklist is enabled. For example, with
		/// automaticPipelinesOnly false, every enabled pipeline is taken, while with it true, an
		/// enabled pipeline without AutomaticMemberRefresh is skipped.
		/// </summary>
		private IEnumerable<IPipeline> PicklistPipelines() => _model.AllPipelines.Where(p => p.PicklistConfiguration.Enabled &&
			(!_automaticPipelinesOnly || p.PicklistConfiguration.AutomaticMemberRefresh));

		public override JobErrorBehavior ErrorBehavior { get { return JobErrorBehavior.Continue; } }

		/// <summary>
		/// Returns whatever LoadPicklistJobs holds at the time, so it is empty until the children
		/// are created.
		/// </summary>
		protected override IEnumerable<IJob> BootstrappedChildren { get { return LoadPicklistJobs; } }

		public IReadOnlyList<ILoadPicklistMembersJob> LoadPicklistJobs { get; private set; }
	}
}
