using System;
using Autofac.AttributeExtensions;
using Pelvazo.Web.Core.Models.Summaries;

namespace Pelvazo.Web.Core.Resources
{
    /// <summary>
    /// The view state of a resource summary: the resource version summarised ("from"), and the one
    /// it is compared with ("to"); a side with nothing to show is an <see cref="EmptyResourceSummary"/>.
    /// </summary>
    public class ResourceSummaryViewState : IViewState
    {
        public ResourceSummaryViewState(ViewStateKey viewStateKey, IResourceSummaryReference from, IResourceSummaryReference to)
        {
            ViewStateKey = viewStateKey;
            From = from;
            To = to;
        }

        public ViewStateKey ViewStateKey { get; }
        public IResourceSummaryReference From { get; set; }
        public IResourceSummaryReference To { get; set; }
    }

    /// <summary>
    /// Creates summary view states under new keys; an id names the resource's persisted summary,
    /// and a missing id or reference gives an empty side.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IResourceSummaryViewStateFactory) })]
    public class ResourceSummaryViewStateFactory : IResourceSummaryViewStateFactory
    {
        public ResourceSummaryViewState Create(Guid? fromResourceId, Guid? toResourceId) =>
            Create(Reference(fromResourceId), Reference(toResourceId));

        public ResourceSummaryViewState Create(IResourceSummaryReference fromResource, IResourceSummaryReference toResource) =>
            new(ViewStateKey.Generate(), fromResource ?? new EmptyResourceSummary(), toResource ?? new EmptyResourceSummary());

        private static IResourceSummaryReference Reference(Guid? resourceId) =>
            resourceId.HasValue ? new PersistedResourceSummary(resourceId.Value) : new EmptyResourceSummary();
    }
}
