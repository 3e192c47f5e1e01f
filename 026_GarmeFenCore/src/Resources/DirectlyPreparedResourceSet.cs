/*
 * A prepared resource set built straight from two given sequences, one of main resources and one
 * of supporting ones.
 */
using System.Collections.Generic;
using System.Linq;

namespace GarmeFen.Core.Resources
{
	public class DirectlyPreparedResourceSet : PreparedResourceSet
	{
		private readonly IReadOnlyList<Resource> _resources;
		private readonly IReadOnlyList<Resource> _supportingResources;

		public DirectlyPreparedResourceSet(IEnumerable<Resource> resources, IEnumerable<Resource> supportingResources)
		{
			// ToList copies each input once here, so later changes to the source sequences do not
			// reach either property.
			_resources = resources.ToList();
			_supportingResources = supportingResources.ToList();
		}

		public override IEnumerable<Resource> Resources
		{
			get { return _resources; }
		}

		public override IEnumerable<Resource> SupportingResources
		{
			get { return _supportingResources; }
		}
	}
}
