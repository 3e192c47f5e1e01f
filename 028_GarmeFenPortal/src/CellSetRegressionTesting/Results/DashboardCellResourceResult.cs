/*
 * Wraps an inner regression-test result under its dashboard. Path is the dashboard's
 * NameConflictFolderPath, then " - ", then the inner ResourceName. ResourceName is the dashboard
 * name joined to the inner name the same way. Every rendered output is returned from the inner
 * result as it is.
 */
using GarmeFen.Resources.Dashboards;

namespace GarmeFen.Portal.CellSetRegressionTesting.Results
{
    public class DashboardCellResourceResult : IRegressionTestResourceResult
    {
        private readonly IRegressionTestResourceResult _inner;
        private readonly Dashboard _dashboard;

        public DashboardCellResourceResult(IRegressionTestResourceResult inner, Dashboard dashboard)
        {
            _inner = inner;
            _dashboard = dashboard;
        }

        /// <summary>
        /// Two cells in one dashboard whose inner results share a ResourceName get the same Path.
        /// </summary>
        public string Path => _dashboard.NameConflictFolderPath + " - " + _inner.ResourceName;
        public string ResourceName => _dashboard.Name.Value + " - " + _inner.ResourceName;
        public string AsciiWithUniqueNames => _inner.AsciiWithUniqueNames;
        public string AsciiWithCaptions => _inner.AsciiWithCaptions;
        public string Html => _inner.Html;
        public string Mdx => _inner.Mdx;
        public string Css => _inner.Css;
    }
}
