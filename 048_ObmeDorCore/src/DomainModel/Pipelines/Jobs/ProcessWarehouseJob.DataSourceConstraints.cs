/*
 * Gives each materialize-source job its data-source constraint: table jobs use their data
 * supplier's source, query jobs their own source, and date or data-entry jobs get none.
 * Constraints are cached per data source in _constraints, so jobs reading one source share one
 * constraint object.
 */
using Pelvazo.Collections;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;
public partial class ProcessWarehouseJob
{
    private class MaterializeSourceJobDataSourceConstraintProvider
    {
        private readonly IDictionary<IConfiguredDataSource, DataSourceJobConstraint> _constraints = 
            new Dictionary<IConfiguredDataSource, DataSourceJobConstraint>();
        public IReadOnlyList<DataSourceJobConstraint> GetConstraints(IMaterializeSourceJob job) =>
            job
                .Match(tableJob => GetConstraint(tableJob.DataSupplier.DataSource),
                    queryJob => GetConstraint(queryJob.DataSource),
                    dateJob => (DataSourceJobConstraint?)null,
                    dataEntry => (DataSourceJobConstraint?)null)
                .ToEnumerableOrEmpty();
        private DataSourceJobConstraint GetConstraint(IConfiguredDataSource dataSource) =>
            _constraints.GetOrCreateNew(dataSource, ds => new DataSourceJobConstraint(ds));
    }
}
