/*
 * Pairs a resource id with a link id. LinkId defaults to empty instead of null.
 */
using System;

namespace GarmeFen.Core.Security
{
    public class PermalinkUserId
    {
        public Guid ResourceId { get; set; }

        public string LinkId { get; set; } = string.Empty;
    }
}
