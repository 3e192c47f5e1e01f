/*
 * Finds the company column of a pipeline's loader by examining the source loader behind it. The
 * source loader is fetched at most once per instance and shared by both methods. The database
 * names in its schema go to a company column provider, and the chosen column is mapped by id into
 * the pipeline loader's own source schema.
 */
using System;
using System.Linq;
using Pelvazo.DataSource.DynamicsAx.Api.CompanyColumn;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Relational;
using Pelvazo.Utilities;

namespace ObmeDor.DataSource.DynamicsAx.Smart.CompanyColumn
{
    public class LoaderCompanyColumnProvider : ILoaderCompanyColumnProvider
    {
        private readonly ICompanyColumnProvider _companyColumnProvider;
        private readonly IPipeline _pipeline;
        private readonly ISourceLoaderProvider _sourceLoaderProvider;
        private readonly Lazy<IFromDataSourceLoader> _dataSourceLoader;

        public LoaderCompanyColumnProvider(
            IPipeline pipeline,
            ISourceLoaderProvider sourceLoaderProvider,
            ICompanyColumnProvider companyColumnProvider)
        {
            _pipeline = pipeline;
            _sourceLoaderProvider = sourceLoaderProvider;
            _companyColumnProvider = companyColumnProvider;
            // Lazy defers the provider call until first use and then caches the result, including
            // a null result.
            _dataSourceLoader = new Lazy<IFromDataSourceLoader>(GetDataSourceLoader);
        }

        public IColumn GetCompanyColumn()
        {
            if (_dataSourceLoader.Value == null)
            {
                return null;
            }

            string column = _companyColumnProvider.SelectBestCandidate
            (
                _dataSourceLoader.Value.SourceSchema.Columns.Select(c => c.Name.Database.Value).ToList()
            );

            if (column == null)
            {
                return null;
            }

            return _dataSourceLoader.Value.SourceSchema
                .GetColumnByName(new DatabaseName(column))
                .Safe(GetLoaderColumn);
        }

        public bool? IsCompanyColumn(ColumnId columnId)
        {
            // Returns null, not false, when there is no source loader or no column for the id.
            // This lets callers tell an unknown column apart from one that is not a company
            // column.
            var column = _dataSourceLoader.Value?.SourceSchema[columnId];
            if (column != null)
            {
                return _companyColumnProvider.IsCompanyColumn((string)column.Name.Database);
            }

            return null;
        }

        /// <summary>
        /// Translates a source-loader column into the pipeline loader's schema column that has the
        /// same id.
        /// </summary>
        private IColumn GetLoaderColumn(IColumn column)
        {
            return _pipeline.Loader.SourceSchema[column.Id];
        }

        private IFromDataSourceLoader GetDataSourceLoader()
        {
            return _sourceLoaderProvider.GetSourceLoader(_pipeline.Loader);
        }
    }
}
