/*
 * Builds the nested TableauApi helper by storing the Vizportal command executor, server URL, site
 * id and auth token that its other members read. Nothing is checked or called here.
 */
using System;
using ObmeDor.Tableau.Vizportal;

namespace ObmeDor.Tableau
{
    internal static partial class DatasourceRefreshing
    {
        internal sealed partial class TableauApi
        {
            internal TableauApi(VizportalCommandExecutor executor, string url, Guid siteId, string authToken)
            {
                this.executor = executor;
                this.url = url;
                this.siteId = siteId;
                this.authToken = authToken;
            }
        }
    }
}
