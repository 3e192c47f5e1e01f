/*
 * Removes filter clauses from a table loader when they point at a company column that the loader's
 * source table schema does not have. Both candidate names are checked against the schema, and any
 * clause from the root clause group whose column name matches a missing one is removed by its id.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using System.Linq;
using ObmeDor.Core.Source;
using Pelvazo.Utilities;

namespace ObmeDor.DataSource.DynamicsAx.Smart.CompanyColumn
{
    internal class DynamicsAxCompanySourceFilterUpdater : IDynamicsAxCompanySourceFilterUpdater
    {
        private readonly string[] _companyColumnNames =
        {
            "DATAAREAID",
            "DATAAREA"
        };

        public void Update(IPipeline<IFromDataSourceTableLoader> pipeline)
        {
            // If the schema has both names, this list is empty and no clause is removed.
            var nonExistingCompanyColumns = _companyColumnNames.Where(n => !pipeline.Loader.SourceTableSchema.HasColumn(n)).ToList();
            var clausesToRemove = GetSourceClauses(pipeline.Loader)
                .Where(c => nonExistingCompanyColumns.Contains(c.ColumnName))
                .ToList();

            pipeline.Loader.FilterSettings.RemoveClauses(clausesToRemove.Select(c => c.Id));
        }

        static private IEnumerable<LoaderClause> GetSourceClauses(IFromDataSourceTableLoader loader)
        {
            return loader.FilterSettings.RootClauseGroup.Clauses();
        }
    }
}
