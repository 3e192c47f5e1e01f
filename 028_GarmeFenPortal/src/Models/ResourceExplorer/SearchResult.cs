/*
 * Holds resource search output, marked for TypeScript use: the matched resources, tags, and a flag
 * telling whether more results remain.
 */
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Models;
using System.Collections.Generic;

namespace GarmeFen.Portal.Models.ResourceExplorer
{
    [UsedInTypeScript]
    public class SearchResult
    {
        public required bool HasMoreResults { get; set; }
        public required IEnumerable<ResourceReferenceViewModel> Resources { get; set; } = [];
        public required IEnumerable<string> Tags { get; set; } = [];
    }
}
