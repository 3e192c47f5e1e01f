/*
 * Finds a lookup output column that carries a company value. It walks every lookup column setting
 * of every step and resolves the pipeline each lookup reads from. It then asks a lookup-flavoured
 * loader provider whether the looked-up column is a company column in that pipeline. The output
 * column id of the first match is returned, or null when there is none.
 */
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using Pelvazo.Utilities;

namespace ObmeDor.DataSource.DynamicsAx.Smart.CompanyColumn
{
    internal class LookupCompanyColumnProvider : ILookupCompanyColumnProvider
    {
        private readonly IPipeline _pipeline;
        private readonly IConfiguredDataSource _dataSource;
        private readonly ILoaderCompanyColumnProviderFactory _loaderCompanyColumnProviderFactory;

        public LookupCompanyColumnProvider(IPipeline pipeline, IConfiguredDataSource dataSource, ILoaderCompanyColumnProviderFactory loaderCompanyColumnProviderFactory)
        {
            _pipeline = pipeline;
            _dataSource = dataSource;
            _loaderCompanyColumnProviderFactory = loaderCompanyColumnProviderFactory;
        }

        public ColumnId GetCompanyColumn()
        {
            // Settings are checked in step order, so a lookup in an earlier step wins over those
            // in later steps.
            return _pipeline.Steps
                .SelectMany(s => s.LookupTransformSettings.ColumnSettings)
                .Select(GetCompanyColumn)
                .NotNull()
                .FirstOrDefault();
        }

        private ColumnId GetCompanyColumn(IHydratedLookupSettings lookup)
        {
            // A null result, such as an undetermined answer from the loader provider, is treated
            // as not a company column.
            bool isCompanyColumn = GetLookupPipeline(lookup)
                .Safe(p => IsCompanyColumn(p, lookup.LookupColumn.ColumnId)) ?? false;

            return isCompanyColumn ? lookup.OutputColumnId : null;
        }

        private static IPipeline GetLookupPipeline(IHydratedLookupSettings lookup)
        {
            IPipelineReference lookupPipelineReference =
                HydratedLookupSettingsHelper.LookupPipelineReference(lookup);
            // A missing or invalid reference yields no pipeline and is never resolved.
            if (lookupPipelineReference == null || !lookupPipelineReference.IsValid)
            {
                return null;
            }

            return lookupPipelineReference.Resolve();
        }

        private bool? IsCompanyColumn(IPipeline lookupPipeline, ColumnId lookupColumnId)
        {
            // Without a looked-up column id there is nothing to test, so the answer is
            // undetermined.
            if (lookupColumnId == null)
            {
                return null;
            }
            return _loaderCompanyColumnProviderFactory
                .CreateForLookups(lookupPipeline, _dataSource)
                .IsCompanyColumn(lookupColumnId);
        }
    }
}
