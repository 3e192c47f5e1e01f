/*
 * Records a named hierarchy in a pipeline's analytics. The plain name is wrapped in a localizable
 * string and paired with the given hierarchy id.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Localization;
using ObmeDor.Core.Analytics;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

[SingleInstance(As = new[] { typeof(IAddHierarchyUpdater) })]
public class AddHierarchyUpdater : IAddHierarchyUpdater
{
	public void Add(IPipelineAnalytics analytics, HierarchyId hierarchyId, string hierarchyName)
	{
		analytics.AddHierarchy(new HierarchyAnalytics(hierarchyId, new LocalizableString(hierarchyName)));
	}
}
