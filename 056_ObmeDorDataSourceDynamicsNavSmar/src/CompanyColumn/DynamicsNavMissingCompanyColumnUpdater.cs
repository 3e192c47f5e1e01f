// Written from its callers (DynamicsNavDataSourceOnSolutionDeploymentUpdater: "adds the missing company column to the
// source pipeline"): a company-specific table's pipeline keeps the company column NAV's data source adds to it.
using System.Linq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using Pelvazo.DataSource.DynamicsNav.Api;

namespace ObmeDor.DataSource.DynamicsNav.Smart.CompanyColumn
{
    public class DynamicsNavMissingCompanyColumnUpdater
    {
        private readonly IChangeColumnSelectionUpdater _changeColumnSelectionUpdater;

        public DynamicsNavMissingCompanyColumnUpdater(IChangeColumnSelectionUpdater changeColumnSelectionUpdater)
        {
            _changeColumnSelectionUpdater = changeColumnSelectionUpdater;
        }

        /// <summary>
        /// Selects the source's company column when the table has one (it is kept per company) and the
        /// pipeline does not select it; tables shared by all companies have none and stay as they are.
        /// </summary>
        public void Update(IPipeline<IFromDataSourceTableLoader> pipeline)
        {
            var companyColumn = pipeline.Loader.SourceSchema.GetColumnByName(new DatabaseName(DynamicsNavSchema.CompanyColumnName));
            var selection = pipeline.Loader.ColumnSelection.ColumnIds;
            if (companyColumn == null || selection.Contains(companyColumn.Id))
            {
                return;
            }

            _changeColumnSelectionUpdater.UpdateColumnSelection(selection.Concat(new[] { companyColumn.Id }).ToList(), pipeline);
        }
    }
}
