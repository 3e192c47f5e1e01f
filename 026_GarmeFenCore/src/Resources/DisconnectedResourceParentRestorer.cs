/*
 * Walks trees of disconnected resource items and sets each descendant's Parent to the resource of
 * the item directly above it. It is registered as one shared instance.
 */
using System.Collections.Generic;

using Autofac.AttributeExtensions;

using Pelvazo.Collections;

namespace GarmeFen.Core.Resources
{
	[SingleInstance(As = new[] {typeof(IDisconnectedResourceParentRestorer)})]
	public class DisconnectedResourceParentRestorer: IDisconnectedResourceParentRestorer
	{
		public void RestoreParentsForChildren(IEnumerable<DisconnectedResourceItem<Resource>> rootResources)
		{
			// The root resources' own Parent is left as it is. Only their children and deeper
			// levels are assigned.
			rootResources.ForEach(rr => RestoreParents(rr.Children, rr.Resource));
		}

		private static void RestoreParents(IEnumerable<DisconnectedResourceItem<Resource>> resources, Resource parentResource)
		{
			foreach(var r in resources)
			{
				r.Resource.Parent = parentResource;
				RestoreParents(r.Children, r.Resource);
			}
		}
	}
}
