/*
 * Turns a disconnected resource set into one summary tree. It restores parent links in the set,
 * wraps the set in a resource provider, has the list summary builder summarise the root resources
 * through that provider, and then chooses a top-level node. A single resulting summary is
 * relabelled with the export's file name and keeps its own children, while several summaries sit
 * under a node named after the file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;
using Pelvazo.Web.Core.Models.Summaries.SummaryReference;
using IO = System.IO.Path;

namespace Pelvazo.Web.Core.Models.Summaries
{
    public class DisconnectedResourceSetSummaryBuilder : IDisconnectedResourceSetSummaryBuilder
    {
        private readonly IResourceListSummaryBuilder _resourceListSummaryBuilder;
        private readonly IDisconnectedResourceParentRestorer _disconnectedResourceParentRestorer;
        private readonly IDisconnectedResourceProviderFactory _disconnectedResourceProviderFactory;

        public DisconnectedResourceSetSummaryBuilder(
            IResourceListSummaryBuilder resourceListSummaryBuilder,
            IDisconnectedResourceParentRestorer disconnectedResourceParentRestorer,
            IDisconnectedResourceProviderFactory disconnectedResourceProviderFactory)
        {
            _resourceListSummaryBuilder = resourceListSummaryBuilder;
            _disconnectedResourceParentRestorer = disconnectedResourceParentRestorer;
            _disconnectedResourceProviderFactory = disconnectedResourceProviderFactory;
        }

        public async Task<IResourceSummaryNode> BuildSummary(IDisconnectedResourceSetSummary export, CancellationToken cancellationToken)
        {
            var resourceProvider = CreateResourceProvider(export);
            // ToList materialises the summaries once, so the count check and Single() below read
            // the same items instead of enumerating the builder's result twice.
            var resourceSummaries = (await _resourceListSummaryBuilder.Build(
                export.RootResources,
                resourceProvider,
                cancellationToken)
                .ConfigureAwait(false))
                .ToList();
            // Single() throws unless the list holds exactly one summary, so the first branch is
            // only sound for a one-item list.
            return resourceSummaries.IsSingular()
                ? CreateSingularSummaryNode(export.FileName, resourceSummaries.Single())
                : CreateSummaryNode(export, resourceSummaries);
        }

        private DisconnectedSummaryResourceProvider CreateResourceProvider(IDisconnectedResourceSetSummary export)
        {
            // Parents are restored before the factory wraps the set, so the provider is built over
            // the set with its parent links already in place.
            _disconnectedResourceParentRestorer.RestoreParentsForChildren(export.ResourceSet.RootResources);
            var resourceAccess = _disconnectedResourceProviderFactory.Create(export.ResourceSet);
            return new DisconnectedSummaryResourceProvider(resourceAccess);
        }

        private static IResourceSummaryNode CreateSingularSummaryNode(string exportFileName, IResourceNode summary)
        {
            return new ResourceSummaryNode(
                new ResourceDetails(summary.Name, exportFileName, summary.Type, summary.IconUrl),
                summary.Children);
        }

        private static IResourceSummaryNode CreateSummaryNode(IDisconnectedResourceSetSummary export, IEnumerable<ISummaryNode> summary)
        {
            return new ResourceSummaryNode(
                new ResourceDetails(System.IO.Path.GetFileNameWithoutExtension(export.FileName), export.FileName, export.TypeName, export.IconUrl),
                summary);
        }
    }
}
