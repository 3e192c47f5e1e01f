/*
 * Prepares the target of a drill across from a scorecard node. PrepareDrillAcrossResource builds
 * the target resource, wraps it in a view state under the given key and saves that to the
 * repository. Each call evaluates the scorecard first. When the target implements IDrillTarget,
 * the source node's filter providers are handed to it. Any other target resource is returned as
 * loaded.
 */
using System.Linq;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Resources;
using GarmeFen.Resources.Dashboards;
using GarmeFen.Resources.Scorecards;
using Pelvazo.Collections.Trees;
using Pelvazo.Query.Filters;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;
using System;
using GarmeFen.Portal.Controls;
using GarmeFen.Core.Resources.DataSources;

namespace GarmeFen.Portal.ViewStates.Scorecard
{
	public class ScorecardDrillAcross: IScorecardDrillAcross
	{
		private readonly ResourceViewState<CompositeKpi> viewState;
		private readonly IScorecardResultBuilder evaluator;
		private readonly IResourceViewStateFactory resourceViewStateFactory;
		private readonly IViewStateRepository viewStateRepository;

		public ScorecardDrillAcross(ResourceViewState<CompositeKpi> viewState, IScorecardResultBuilder evaluator, IResourceViewStateFactory resourceViewStateFactory, IViewStateRepository viewStateRepository)
		{
			this.viewState = viewState;
			this.evaluator = evaluator;
			this.resourceViewStateFactory = resourceViewStateFactory;
			this.viewStateRepository = viewStateRepository;
		}

		public void PrepareDrillAcrossResource(Guid sourceNodeId, Guid drillTargetId, ViewStateKey drillTargetViewStateKey)
		{
			Resource drillAcrossResource = this.CreateDrillAcrossResource(sourceNodeId, drillTargetId);
			// A null resource stops here with an exception naming the target and key, so nothing
			// is saved.
			if (drillAcrossResource == null)
			{
				throw new InvalidOperationException(string.Format("Could not prepare drill across (target: {0}; viewStateKey: {1})", drillTargetId, drillTargetViewStateKey));
			}
			IResourceViewState drillAcrossViewState = this.resourceViewStateFactory.Create(drillAcrossResource, drillTargetViewStateKey);

			this.viewStateRepository.Save(drillAcrossViewState);
		}

		private Resource CreateDrillAcrossResource(Guid sourceNodeId, Guid drillTargetId)
		{
			ITree<IScorecardResultNode> results = this.evaluator.Evaluate();


			var rref = new ResourceReference<Resource>(drillTargetId);

			IDrillTarget drillTarget = rref.ResourceForWrite as IDrillTarget;
			// A target is not always a IDrillTarget instance, e.g. in case of CompositeKpi we still want to provide some sort of drilling through
			return drillTarget != null ? this.CreateDrillAcrossResource(drillTarget, GetDrillSourceNode(sourceNodeId, results)) : rref.ResourceForWrite;
		}

		private static IScorecardResultNode GetDrillSourceNode(Guid sourceNodeId, ITree<IScorecardResultNode> results)
		{
			// First throws InvalidOperationException when no node in the pre-order walk has the
			// id, so an unknown source node fails here rather than yielding null.
			return results.PreOrderTree().First(n => n.Id == sourceNodeId);
		}

		private Resource CreateDrillAcrossResource(IDrillTarget target, IScorecardResultNode sourceNode)
		{
			var filterProviders = sourceNode.GetFilterProviders().ToArray();
			// Passes the scorecard's own name together with the source node's filter providers,
			// which are first gathered into an array.
			Resource drillResource = target.DrillThroughOnProviders(this.viewState.Resource.Name, filterProviders);
			return drillResource;
		}
	}
}
