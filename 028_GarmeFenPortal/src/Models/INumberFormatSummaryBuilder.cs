/*
 * Summarizes a NumberFormat either as generic summary nodes for a table or as property rows.
 */
using System.Collections.Generic;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;
using Pelvazo.Olap;

namespace GarmeFen.Portal.Models;

public interface INumberFormatSummaryBuilder
{
    IEnumerable<ISummaryNode> BuildTable(NumberFormat item);
    IEnumerable<PropertyRowNode> BuildProperties(NumberFormat numberFormat);
}
