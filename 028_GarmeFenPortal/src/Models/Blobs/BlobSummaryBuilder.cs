/*
 * Assembles the summary nodes for a blob. The shared resource-property nodes come first. They are
 * followed by nodes from a builder chosen by the blob's runtime type, and a fallback builder
 * handles types that have no keyed entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.DependencyInjection;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;
using GarmeFen.Core.Resources.Blobs;

namespace GarmeFen.Portal.Models.Blobs
{
	[InstancePerLifetimeScope(As = new[] { typeof(IBlobSummaryBuilder) })]
	public class BlobSummaryBuilder : IBlobSummaryBuilder
	{
		private readonly IIndex<Type,IBlobResourceSummaryBuilder> _builderIndexedByType;
		private readonly FallbackBlobResourceSummaryBuilder _fallback;
		private readonly IResourcePropertiesSummaryBuilder _propertiesSummaryBuilder;

		public BlobSummaryBuilder(
			IIndex<Type,IBlobResourceSummaryBuilder> builderIndexedByType,
			FallbackBlobResourceSummaryBuilder fallback,
			IResourcePropertiesSummaryBuilder propertiesSummaryBuilder)
		{
			_builderIndexedByType = builderIndexedByType;
			_fallback = fallback;
			_propertiesSummaryBuilder = propertiesSummaryBuilder;
		}
		public IEnumerable<ISummaryNode> Build(Blob item)
		{
			return _propertiesSummaryBuilder.Build(item.Properties)
				.Concat(BlobSpecificSummary(item));
		}

		private IEnumerable<ISummaryNode> BlobSpecificSummary(Blob item)
		{
			// The key is the exact runtime type, so a subclass without its own entry goes to the
			// fallback rather than to a base-type builder.
			return _builderIndexedByType.TryGetValue(item.GetType(), out var value) 
				? value.Build(item) 
				: _fallback.Build(item);
		}
	}

}
