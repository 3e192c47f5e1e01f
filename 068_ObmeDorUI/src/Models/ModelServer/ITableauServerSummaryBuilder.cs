/*
 * Builds summary nodes for an optional Tableau server connection.
 */
using System.Collections.Generic;
using Pelvazo.Collections;
using ObmeDor.Tableau.Server;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.ModelServer
{
    public interface ITableauServerSummaryBuilder
    {
        /// <summary>
        /// The connection is wrapped in Maybe, so implementations must handle the case where no
        /// Tableau server is configured.
        /// </summary>
        IEnumerable<ISummaryNode> Build(Maybe<TableauServerConnection> cubeServer);
    }
}
