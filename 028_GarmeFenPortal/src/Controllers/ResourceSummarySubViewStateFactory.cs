/*
 * Creates and stores new resource summary view states for sub-items of an existing summary. Given
 * a parent view state and a GUID, it passes the parent's From or To reference to the visitor to
 * get a factory, and creates the sub reference for that ID. It then builds a view state from the
 * resulting pair and saves it in the view-state repository before returning it.
 */
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controllers
{
    [ViewStateController]
    public class ResourceSummarySubViewStateFactory : IResourceSummarySubViewStateFactory
    {
        private readonly ISubResourceSummaryReferenceFactoryVisitor _subResourceSummaryFactory;
        private readonly IResourceSummaryViewStateFactory _viewStateFactory;
        private readonly IViewStateRepository _viewStateRepository;

        public ResourceSummarySubViewStateFactory(ISubResourceSummaryReferenceFactoryVisitor subResourceSummaryFactory, IResourceSummaryViewStateFactory viewStateFactory, IViewStateRepository viewStateRepository)
        {
            _subResourceSummaryFactory = subResourceSummaryFactory;
            _viewStateFactory = viewStateFactory;
            _viewStateRepository = viewStateRepository;
        }

        /// <summary>
        /// Only the From side is carried over; the new view state's To is null.
        /// </summary>
        public ResourceSummaryViewState CreateFromSummary(ResourceSummaryViewState viewState, System.Guid id)
        {
            IResourceSummaryReference fromSummary = CreateSubResourceSummary(viewState.From, id);
            return CreateSummaryViewState(fromSummary, null);
        }

        public ResourceSummaryViewState CreateToSummary(ResourceSummaryViewState viewState, System.Guid id)
        {
            IResourceSummaryReference toSummary = CreateSubResourceSummary(viewState.To, id);
            // Mirror of CreateFromSummary: the new view state's From is null.
            return CreateSummaryViewState(null, toSummary);
        }

        /// <summary>
        /// from is resolved against the parent's From reference and to against its To reference.
        /// </summary>
        public ResourceSummaryViewState CreateComparison(ResourceSummaryViewState viewState, System.Guid from, System.Guid to)
        {
            IResourceSummaryReference fromSummary = CreateSubResourceSummary(viewState.From, from);
            IResourceSummaryReference toSummary = CreateSubResourceSummary(viewState.To, to);
            return CreateSummaryViewState(fromSummary, toSummary);
        }

        /// <summary>
        /// Saves the view state before returning it, so the returned view state is already in the
        /// repository.
        /// </summary>
        public ResourceSummaryViewState CreateSummaryViewState(IResourceSummaryReference fromSummary, IResourceSummaryReference toSummary)
        {
            ResourceSummaryViewState viewState = _viewStateFactory.Create(fromSummary, toSummary);
            _viewStateRepository.Save(viewState);
            return viewState;
        }

        private IResourceSummaryReference CreateSubResourceSummary(IResourceSummaryReference parent, System.Guid id)
        {
            // Double dispatch: the parent reference picks the matching sub-reference factory from
            // the visitor, and that factory creates the reference for id.
            return parent.Accept(_subResourceSummaryFactory).Create(id);
        }
    }
}
