using System;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Resources;
using Pelvazo.DependencyInjection;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace Pelvazo.Web.Core.Models.Summaries
{
	/// <summary>
	/// The innermost resource summary builder: hands each resource to the builder registered under
	/// its runtime type (RegisterResourceSummaryBuilder, RegisterScopedSummaryBuilder,
	/// [ImplementationFor]).
	/// </summary>
	public class SwitchingResourceSummaryBuilder : IAsyncResourceSummaryBuilder
	{
		private readonly IIndex<Type, IAsyncResourceSummaryBuilder> _buildersByResourceType;

		public SwitchingResourceSummaryBuilder(IIndex<Type, IAsyncResourceSummaryBuilder> buildersByResourceType)
		{
			_buildersByResourceType = buildersByResourceType;
		}

		// The lookup uses the exact runtime type; a type with no builder throws from the index.
		public Task<IResourceNode> Build(Resource resource, ISummaryResourceProvider resourceProvider, CancellationToken cancellationToken)
			=> _buildersByResourceType[resource.GetType()].Build(resource, resourceProvider, cancellationToken);
	}
}
