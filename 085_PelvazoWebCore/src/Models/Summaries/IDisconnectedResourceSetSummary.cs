/*
 * A summary reference for a disconnected resource set, giving its file name, type name, icon URL,
 * root resources and the set itself.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;

namespace Pelvazo.Web.Core.Models.Summaries
{
    public interface IDisconnectedResourceSetSummary : IResourceSummaryReference
    {
        string FileName { get; }
        string TypeName { get; }
        string IconUrl { get; }
        IEnumerable<Resource> RootResources { get; }
        DisconnectedResourceSet ResourceSet { get; }
    }
}
