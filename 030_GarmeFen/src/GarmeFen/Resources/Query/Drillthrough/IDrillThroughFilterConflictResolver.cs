/*
 * Resolves conflicts within a top-down stack of SetList filters, which is passed as a mutable
 * list; the method returns nothing.
 */
using System.Collections.Generic;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.Query.Drillthrough
{
    public interface IDrillThroughFilterConflictResolver
    {
        void ResolveConflicts(List<SetList> topDownFilterStack);
    }
}
