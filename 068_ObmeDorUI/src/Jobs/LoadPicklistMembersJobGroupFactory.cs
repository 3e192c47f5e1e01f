/*
 * Creates picklist-loading job groups that share the injected refresher, model and model resource.
 * Only the automatic-pipelines flag varies per group.
 */
using Autofac.AttributeExtensions;

using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.UI.Controllers.Helper;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Jobs
{
	/// <summary>
	/// The Autofac attribute registers the factory per dependency, so each resolution gets its own
	/// instance.
	/// </summary>
	[InstancePerDependency]
	public class LoadPicklistMembersJobGroupFactory : ILoadPicklistMembersJobGroupFactory
	{
		private readonly IPicklistMemberRefresher _picklistMemberRefresher;
		private readonly IReadOnlyModel _model;
		private readonly IModelResource _modelResource;

		public LoadPicklistMembersJobGroupFactory(IPicklistMemberRefresher picklistMemberRefresher, IReadOnlyModel model, IModelResource modelResource)
		{
			_picklistMemberRefresher = picklistMemberRefresher;
			_model = model;
			_modelResource = modelResource;
		}

		/// <summary>
		/// Each call returns a new group, and the flag is passed through unchanged.
		/// </summary>
		public ILoadPicklistMembersJobGroup Create(bool automaticPipelinesOnly) =>
			new LoadPicklistMembersJobGroup(_picklistMemberRefresher, _model, _modelResource, automaticPipelinesOnly);
	}
}
