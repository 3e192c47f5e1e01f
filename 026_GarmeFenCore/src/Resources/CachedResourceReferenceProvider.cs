/*
 * Memoizes the reference lists a Resource computes about itself, so each kind of lookup for a
 * given resource is computed once and then served from memory. Three concurrent dictionaries each
 * hold one kind of result, keyed by the resource Id. Entries are never removed or refreshed by
 * this class, so a later change to a resource's references is not seen here.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace GarmeFen.Core.Resources
{
	public sealed class CachedResourceReferenceProvider : IResourceReferenceProvider
	{
		[NotNull]
		public IReadOnlyList<IResourceReference> GetResourceReferences([NotNull] Resource resource)
		{
			// Under concurrent first calls, ConcurrentDictionary.GetOrAdd may run the factory more
			// than once, but only one result is stored and returned to all callers.
			return _cachedReferences.GetOrAdd(resource.Id, _ => resource.GetResourceReferences());
		}

		[NotNull]
		public IReadOnlyList<IResourceReference> GetRequiredResourceReferences([NotNull] Resource resource)
		{
			return _cachedRequiredReferences.GetOrAdd(resource.Id, _ => resource.GetRequiredResourceReferences());
		}

		[NotNull]
		public IEnumerable<IResourceReference> GetPersistedReferences([NotNull] Resource resource, bool recursive)
		{
			// The key joins the Guid text with "True" or "False", so the recursive and
			// non-recursive results are cached separately; ToArray snapshots the lazy sequence so
			// the cache holds a finished list.
			return _cachedPersistedReferences.GetOrAdd(resource.Id + recursive.ToString(), _ => resource.GetPersistedReferences(recursive).ToArray());
		}

		private readonly ConcurrentDictionary<Guid, IReadOnlyList<IResourceReference>> _cachedReferences = new ConcurrentDictionary<Guid, IReadOnlyList<IResourceReference>>();
		private readonly ConcurrentDictionary<Guid, IReadOnlyList<IResourceReference>> _cachedRequiredReferences = new ConcurrentDictionary<Guid, IReadOnlyList<IResourceReference>>();
		/// <summary>
		/// Keyed by string rather than Guid because the key must also carry the recursive flag.
		/// </summary>
		private readonly ConcurrentDictionary<string, IReadOnlyList<IResourceReference>> _cachedPersistedReferences = new ConcurrentDictionary<string, IReadOnlyList<IResourceReference>>();
	}
}
