/*
 * Builds summary nodes that describe an ICubeConnectionInfo item.
 */
using System.Collections.Generic;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;
using GarmeFen.Core.Resources.DataSources;

namespace GarmeFen.Portal.Models;

public interface ICubeConnectionInfoSummaryBuilder
{
    IEnumerable<ISummaryNode> Build(ICubeConnectionInfo item);
}
