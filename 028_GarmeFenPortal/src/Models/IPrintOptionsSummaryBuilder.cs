/*
 * Turns print options into a sequence of summary nodes; the parameter is named printSettings.
 */
using System.Collections.Generic;
using GarmeFen.Resources.Printing;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace GarmeFen.Portal.Models
{
    public interface IPrintOptionsSummaryBuilder
    {
        IEnumerable<ISummaryNode> Build(PrintOptions printSettings);
    }
}
