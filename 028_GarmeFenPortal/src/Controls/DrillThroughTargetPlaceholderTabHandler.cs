/*
 * Handles drops, reorders and removals of tabs on a drill source's drill-target placeholder
 * through the generic ResourcePlaceholderTabHandler flow. Each tab model is itself a resource
 * reference, so mapping a model to its reference is the identity.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using GarmeFen.Resources;

namespace GarmeFen.Portal.Controls
{
	public class DrillThroughTargetPlaceholderTabHandler : ResourcePlaceholderTabHandler<IDrillSource, Resource, ResourceReference<Resource>>
	{
		public DrillThroughTargetPlaceholderTabHandler(IResourcePlaceholderTabRenderer resourcePlaceholderTabRenderer) : base(resourcePlaceholderTabRenderer)
		{
		}

		protected override string ResourceIsAlreadyOnPlaceholderMessage => DrillThroughText.Error_ResourceIsAlreadyDrillThroughTarget;
		protected override string InvalidResourceTypeMessage => DrillThroughText.Error_SelectionIncludesNonDrillTargetResources;

		protected override IList<ResourceReference<Resource>> GetTabModels(IDrillSource resource)
		{
			// The reorder, drop and bin operations insert into and remove from the list returned
			// here.
			return resource.DrillTargets;
		}

		protected override ResourceReference<Resource> GetTabResourceReference(ResourceReference<Resource> tabModel)
		{
			return tabModel;
		}

		protected override ResourceReference<Resource> CreateNewModel(Resource resource)
		{
			return new ResourceReference<Resource>(resource);
		}

		protected override bool CanBeDropped(Resource resource)
		{
			// Only IDrillTarget resources are accepted; a single other resource in a drop rejects
			// the whole drop.
			return resource is IDrillTarget;
		}
	}
}
