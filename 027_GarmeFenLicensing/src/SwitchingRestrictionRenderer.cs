/*
 * Dispatches every renderer call on the restriction's exact runtime type to a renderer held in an
 * Autofac keyed index, so one instance stands in for all restriction renderers. The lookup runs
 * again on each call, and nothing is cached here.
 */
using System;
using Autofac.AttributeExtensions;
using Autofac.Features.Indexed;
using GarmeFen.Licensing.AccessPointProvider;
using Pelvazo.Licensing.LicenseRestrictions;

namespace GarmeFen.Licensing
{
    /// <summary>
    /// Sends each restriction to the renderer registered for its type; a type without one is
    /// rendered by the base rules (met, described by its own details).
    /// </summary>
    [SingleInstance(As = new[] { typeof(IRestrictionRenderer) })]
    public class SwitchingRestrictionRenderer : IRestrictionRenderer
    {
        private readonly IIndex<Type, IRestrictionRenderer> _renderers;
        // Created once per instance and used for any restriction type with no registered renderer.
        private readonly IRestrictionRenderer _defaultRenderer = new DefaultRestrictionRenderer();

        public SwitchingRestrictionRenderer(IIndex<Type, IRestrictionRenderer> renderers)
        {
            _renderers = renderers;
        }

        public bool IsOkay(Restriction restriction, IAccessPoint accessPoint) => RendererFor(restriction).IsOkay(restriction, accessPoint);

        public string Details(Restriction restriction, IAccessPoint accessPoint) => RendererFor(restriction).Details(restriction, accessPoint);

        public string HtmlFormattedDetails(Restriction restriction, IAccessPoint accessPoint) => RendererFor(restriction).HtmlFormattedDetails(restriction, accessPoint);

        public bool HideInCloud(Restriction restriction) => RendererFor(restriction).HideInCloud(restriction);

        private IRestrictionRenderer RendererFor(Restriction restriction)
        {
            // GetType gives the exact type, so a subclass of a registered restriction type does
            // not inherit that type's renderer and falls to the default instead.
            return _renderers.TryGetValue(restriction.GetType(), out var renderer) ? renderer : _defaultRenderer;
        }

        private class DefaultRestrictionRenderer : RestrictionRenderer<Restriction>
        {
        }
    }
}
