/*
 * Declares a contravariant contract that turns one non-null item of type T into a sequence of
 * summary nodes.
 */
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;
using System.Collections.Generic;

namespace Pelvazo.Web.Core.Models.Summaries
{
    [RegisterAllImplementationsAttribute]
    public interface ISummaryBuilder<in T>
    {
        IEnumerable<ISummaryNode> Build([NotNullAttribute] T item);
    }
}
