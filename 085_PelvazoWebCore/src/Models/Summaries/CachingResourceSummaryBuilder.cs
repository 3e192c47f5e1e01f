/*
 * Wraps another summary builder and caches its summary tasks per resource version, so repeated or
 * concurrent requests for the same unchanged resource share one build. Container resources skip
 * the cache and are built fresh on every call. Cache keys compare by resource Id and LastSaved, so
 * saving a resource makes later requests miss and build again, while the old entry stays in the
 * dictionary.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Resources;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace Pelvazo.Web.Core.Models.Summaries
{
	public class CachingResourceSummaryBuilder : IAsyncResourceSummaryBuilder
	{
		private IAsyncResourceSummaryBuilder inner;
		private IResourceTypeInfoManager typeInfo;

		private readonly ConcurrentDictionary<Resource, Task<IResourceNode>> _cache;

		public CachingResourceSummaryBuilder(IAsyncResourceSummaryBuilder inner, IResourceTypeInfoManager typeInfo)
		{
			this.inner = inner;
			this.typeInfo = typeInfo;

			_cache = new ConcurrentDictionary<Resource, Task<IResourceNode>>(new VersionAwareResourceEqualityComparator());
		}

		public Task<IResourceNode> Build(Resource resource, ISummaryResourceProvider resourceProvider,
			CancellationToken cancellationToken)
		{
			if (SummaryHasExternalDependencies(resource))
			{
				return inner.Build(resource, resourceProvider, cancellationToken);
			}

			return GetOrAddCachedSummary(resource, r => inner.Build(r, resourceProvider, cancellationToken));
		}

		private bool SummaryHasExternalDependencies(Resource resource)
		{
			var typeInfo = this.typeInfo.GetTypeInfo(resource.GetType());

			return typeInfo.IsContainer;
		}

		private Task<IResourceNode> GetOrAddCachedSummary(Resource resource,
			Func<Resource, Task<IResourceNode>> valueFactory)
		{
			// A cached task that was canceled or faulted is replaced by a fresh build. A task that
			// is running or completed is returned unchanged, so it keeps the cancellation token of
			// the caller that started it.
			return _cache.AddOrUpdate(resource, valueFactory,
				(r, oldSummary) => oldSummary.IsCanceled || oldSummary.IsFaulted
					? valueFactory(r)
					: oldSummary);
		}

		private class VersionAwareResourceEqualityComparator : IEqualityComparer<Resource>
		{
			public bool Equals(Resource x, Resource y)
			{
				if (x.Id.Equals(y.Id))
				{
					return x.Properties.LastSaved.Equals(y.Properties.LastSaved);
				}

				return false;
			}

			public int GetHashCode(Resource obj)
			{
				return obj.GetHashCode() ^ obj.Properties.LastSaved.GetHashCode();
			}
		}
	}
}
