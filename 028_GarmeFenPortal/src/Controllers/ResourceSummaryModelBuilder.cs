using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controllers
{
	public class ResourceSummaryModelBuilder : IResourceSummaryModelBuilder
	{
		private readonly IResourceSummaryModelFactory _summaryModelFactory;
		private readonly IPersistedResourceSummaryBuilder _persistedResourceSummaryModelBuilder;
		private readonly IDisconnectedResourceSetSummaryBuilder _resourceSetSummaryModelBuilder;

		public ResourceSummaryModelBuilder(
			IResourceSummaryModelFactory summaryModelFactory,
			IPersistedResourceSummaryBuilder persistedResourceSummaryModelBuilder,
			IDisconnectedResourceSetSummaryBuilder resourceSetSummaryModelBuilder)
		{
			_summaryModelFactory = summaryModelFactory;
			_persistedResourceSummaryModelBuilder = persistedResourceSummaryModelBuilder;
			_resourceSetSummaryModelBuilder = resourceSetSummaryModelBuilder;
		}

		/// <summary>
		/// Resolves both ends of the comparison, then picks one of four model shapes: empty,
		/// from-only, to-only, or a full comparison.
		/// </summary>
		public async Task<IResourceSummaryModel> Build(ResourceSummaryViewState viewState, CancellationToken cancellationToken)
		{
			// One visitor serves both references, so both lookups share the same cancellation
			// token.
			var summaryNodeBuilder = new ResourceSummaryNodeBuilderVisitor(_persistedResourceSummaryModelBuilder, _resourceSetSummaryModelBuilder, cancellationToken);

			var fromSummary = await viewState.From.Accept(summaryNodeBuilder).ConfigureAwait(false);
			// The two references are awaited one after the other, so the "To" lookup never starts
			// before "From" has finished.
			var toSummary = await viewState.To.Accept(summaryNodeBuilder).ConfigureAwait(false);

			// Comparison not possible
			if (fromSummary == null && toSummary == null)
			{
				return _summaryModelFactory.CreateEmptySummary();
			}
			
			// Reached only when at least one side is non-null, so a null "To" here means "From"
			// exists.
			if (toSummary == null)
			{
				Debug.Assert(fromSummary != null);
				return _summaryModelFactory.CreateFromSummary(fromSummary);
			}

			// Both sides being null was handled above, so a null "From" here means "To" exists.
			if (fromSummary == null)
			{
				Debug.Assert(toSummary != null);
				return _summaryModelFactory.CreateToSummary(toSummary);
			}

			// Both sides are present, so the model shows the difference between their summary
			// nodes.
			return _summaryModelFactory.CreateComparisonSummary(fromSummary, toSummary);
		}

		/// <summary>
		/// This visitor class handles the logic needed for adding/rendering
		/// different type of summaries based on the reference type.
		///
		/// For example, if the summary is created in a <see cref="PersistedResourceSummary"/>, the content
		/// for the summary is stored in the database and needs to be fetched and transformed into a 'Summary'.
		///
		/// If the summary is created from a <see cref="IDisconnectedResourceSetSummary"/>, the summary is
		/// embedded in the stored resource, and can be rendered more or less directly.
		/// </summary>
		private class ResourceSummaryNodeBuilderVisitor : IResourceSummaryReferenceVisitor<Task<IResourceSummaryNode>>
		{
			private readonly IPersistedResourceSummaryBuilder _persistedResourceSummaryModelBuilder;
			private readonly IDisconnectedResourceSetSummaryBuilder _resourceSetSummaryModelBuilder;
			private readonly CancellationToken _cancellationToken;

			public ResourceSummaryNodeBuilderVisitor(
				IPersistedResourceSummaryBuilder persistedResourceSummaryModelBuilder,
				IDisconnectedResourceSetSummaryBuilder resourceSetSummaryModelBuilder,
				CancellationToken cancellationToken)
			{
				_persistedResourceSummaryModelBuilder = persistedResourceSummaryModelBuilder;
				_resourceSetSummaryModelBuilder = resourceSetSummaryModelBuilder;
				_cancellationToken = cancellationToken;
			}

			/// <summary>
			/// An empty reference yields a null node, which Build treats as "nothing on this side".
			/// </summary>
			public Task<IResourceSummaryNode?> Visit(EmptyResourceSummary summaryReference)
			{
				return Task.FromResult<IResourceSummaryNode?>(null);
			}

			public Task<IResourceSummaryNode> Visit(PersistedResourceSummary summaryReference)
			{
				return _persistedResourceSummaryModelBuilder.BuildSummary(summaryReference, _cancellationToken);
			}

			public Task<IResourceSummaryNode> Visit(IDisconnectedResourceSetSummary summaryReference)
			{
				return _resourceSetSummaryModelBuilder.BuildSummary(summaryReference, _cancellationToken);
			}
		}
	}
}
