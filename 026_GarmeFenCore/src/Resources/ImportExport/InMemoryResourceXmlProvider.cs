/*
 * Keeps resource XML in memory keyed by resource id, along with an index from parent id to child
 * ids that is filled from each element's parent property when it is stored; child lookups go
 * through that index and then back to the stored elements.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Xml.Linq;
using GarmeFen.Core.Persistence;
using Pelvazo.Collections;

namespace GarmeFen.Core.Resources.ImportExport
{
	public class InMemoryResourceXmlProvider : IResourceXmlProvider
	{
		private readonly ConcurrentDictionary<Guid, XElement> _resources = new ConcurrentDictionary<Guid, XElement>();
		/// <summary>
		/// A bag accepts duplicates, so storing the same resource twice lists its id twice under
		/// its parent.
		/// </summary>
		private readonly ConcurrentDictionary<Guid, ConcurrentBag<Guid>> _childResources = new ConcurrentDictionary<Guid, ConcurrentBag<Guid>>();

		public void SetResourceXml( Guid resourceId, XElement xml )
		{
			var parentId = ResourceXml.GetResourceProperties( xml ).Parent.Id;

			_childResources
				.GetOrAdd( parentId, _ => new ConcurrentBag<Guid>() )
				.Add( resourceId );

			// Storing again under an existing id replaces the earlier XML.
			_resources[resourceId] = xml;
		}

		public XElement GetResourceXml( Guid resourceId, bool includeDeleted = true ) => _resources.Get( resourceId );

		public IEnumerable<XElement> ResourceXmls => _resources.Values;

		public IEnumerable<XElement> GetChildResourceXml( Guid parentResourceId, bool includeDeleted = true ) =>
			_childResources.TryGetValue( parentResourceId, out var childIds )
				? System.Linq.Enumerable.Select( System.Linq.Enumerable.Distinct( childIds ), id => _resources[id] )
				: System.Linq.Enumerable.Empty<XElement>();
	}
}
