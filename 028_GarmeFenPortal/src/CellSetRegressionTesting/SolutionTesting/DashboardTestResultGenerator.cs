using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Portal.CellSetRegressionTesting.Results;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Dashboards;

namespace GarmeFen.Portal.CellSetRegressionTesting.SolutionTesting
{
    /// <summary>
    /// A dashboard's regression results: one for each cell showing a cell set, named after the dashboard, and one for
    /// each cell set such a cell drills across to (its linked resources). With useCellPath a drill-across result is
    /// paired by the cell's own cell set name, else by the target's.
    /// </summary>
    [InstancePerDependency]
    internal class DashboardTestResultGenerator
    {
        private readonly ICellSetTestResultGenerator _cellSetTestResultGenerator;

        public DashboardTestResultGenerator(ICellSetTestResultGenerator cellSetTestResultGenerator)
        {
            _cellSetTestResultGenerator = cellSetTestResultGenerator;
        }

        public IEnumerable<IRegressionTestResourceResult> GenerateResults(Dashboard dashboard, bool useCellPath)
        {
            foreach (var cell in dashboard.CellInformation.Values.Where(c => !c.IsEmpty))
            {
                if (!(cell.Resource is CellSetResource cellSet))
                    continue;

                yield return new DashboardCellResourceResult(_cellSetTestResultGenerator.GenerateResult(cellSet), dashboard);

                var targets = (cell.LinkedResources ?? Enumerable.Empty<Core.Resources.IResourceReference>()).Select(r => r.ResourceForRead).OfType<CellSetResource>();
                foreach (var target in targets)
                    yield return new DashboardCellDrillAcrossResourceResult(_cellSetTestResultGenerator.GenerateResult(target), cellSet, dashboard, useCellPath);
            }
        }
    }
}
