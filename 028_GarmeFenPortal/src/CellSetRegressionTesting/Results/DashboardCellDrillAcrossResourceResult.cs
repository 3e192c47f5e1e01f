/*
 * Wraps another regression-test result so it is listed under a dashboard. ResourceName puts the
 * dashboard name in front of the inner name. Path puts the dashboard's NameConflictFolderPath in
 * front of either the original cell set's name or the inner name, as the flag chooses. The ASCII,
 * HTML, MDX and CSS outputs come straight from the inner result.
 */
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Dashboards;

namespace GarmeFen.Portal.CellSetRegressionTesting.Results
{
    public class DashboardCellDrillAcrossResourceResult : IRegressionTestResourceResult
    {
        private readonly IRegressionTestResourceResult _inner;
        private readonly CellSetResource _originalCellSetResource;
        private readonly Dashboard _dashboard;
        private readonly bool _useCellPath;

        public DashboardCellDrillAcrossResourceResult(IRegressionTestResourceResult inner, CellSetResource originalCellSetResource, Dashboard dashboard, bool useCellPath)
        {
            _inner = inner;
            _originalCellSetResource = originalCellSetResource;
            _dashboard = dashboard;
            _useCellPath = useCellPath;
        }

        /// <summary>
        /// When _useCellPath is true the path ends with the original cell set's name, not the inner
        /// result's name. For example, folder path "F" and cell set "Sales" give "F - Sales", while
        /// inner name "X" would give "F - X".
        /// </summary>
        public string Path => _useCellPath ? _dashboard.NameConflictFolderPath + " - " + _originalCellSetResource.Name.Value : _dashboard.NameConflictFolderPath + " - " + _inner.ResourceName;
        public string ResourceName => _dashboard.Name.Value + " - " + _inner.ResourceName;
        public string AsciiWithUniqueNames => _inner.AsciiWithUniqueNames;
        public string AsciiWithCaptions => _inner.AsciiWithCaptions;
        public string Html => _inner.Html;
        public string Mdx => _inner.Mdx;
        public string Css => _inner.Css;
    }
}
