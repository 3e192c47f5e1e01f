// Written from its caller SageX3FinancialDimensions, like the NAV connector's view model builder: the source's
// dimensions as "Name (Code)", marked existing when their pipeline is in the model (from source dimensions
// version 1 on, the one the data source recorded for the dimension).
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Source;
using ObmeDor.FinancialDimensionsUI;

namespace ObmeDor.DataSource.SageX3.Smart.ReportingDimensions.FinancialDimensions
{
    public class SageX3DimensionViewModelBuilder
    {
        private readonly IReadOnlyModel _model;
        private readonly ISageX3FinancialDimensionPipelineResolver _financialDimensionPipelineResolver;
        private readonly ISageX3Dimensions _availableDimensionsProvider;
        private readonly IPipelineReferenceFactory _pipelineReferenceFactory;

        public SageX3DimensionViewModelBuilder(
            IReadOnlyModel model,
            ISageX3FinancialDimensionPipelineResolver financialDimensionPipelineResolver,
            ISageX3Dimensions availableDimensionsProvider,
            IPipelineReferenceFactory pipelineReferenceFactory)
        {
            _model = model;
            _financialDimensionPipelineResolver = financialDimensionPipelineResolver;
            _availableDimensionsProvider = availableDimensionsProvider;
            _pipelineReferenceFactory = pipelineReferenceFactory;
        }

        /// <summary>
        /// Each source dimension becomes a row whose Id is its code; for example, name Sales and
        /// code SAL give "Sales (SAL)". Rows are sorted by that display text, and OrderBy keeps the
        /// source's order for names that compare equal. Before source dimensions version 1, the
        /// resolver searches all pipelines instead of using the recorded one.
        /// </summary>
        public async Task<IReadOnlyList<DimensionViewModel>> Build(IConfiguredDataSource dataSource, CancellationToken cancellationToken) =>
            (await _availableDimensionsProvider.GetDimensions(dataSource, cancellationToken).ConfigureAwait(false))
            .Select(d => new DimensionViewModel
            {
                Id = d.Code.Value,
                Name = $"{d.Name} ({d.Code.Value})",
                IsExisting = _model.SourceDimensionsVersion >= 1
                    ? IsPipelineCreated(dataSource, d)
                    : _financialDimensionPipelineResolver.IsPipelineCreated(_model, dataSource, d)
            })
            .OrderBy(r => r.Name)
            .ToList();

        private bool IsPipelineCreated(IConfiguredDataSource dataSource, SageX3Dimension dimension)
        {
            // Finds the first financial dimension the data source recorded whose id, read as a
            // SageX3DimensionCode, equals this dimension's code.
            var sourceDimension = dataSource.KnownSourceDimensions.SourceDimensions.FirstOrDefault(d =>
                d.DimensionType == SourceDimensionType.Financial && new SageX3DimensionCode(d.Id).Equals(dimension.Code));

            // A dimension never recorded, recorded but disabled, or recorded without a pipeline
            // counts as not existing.
            if (sourceDimension == null || !sourceDimension.IsEnabled || sourceDimension.CreatedPipeline == null)
            {
                return false;
            }

            var pipeline = _pipelineReferenceFactory.CreatePipelineReference(sourceDimension.CreatedPipeline);
            // The reference must be valid before Resolve is called, and the resolved pipeline must
            // still read the dimensions table filtered to this dimension's code. A recorded
            // pipeline later changed to another filter shows as not existing.
            return pipeline.IsValid
                   && _financialDimensionPipelineResolver.IsFromDimensionTable(_model, pipeline.Resolve(), dataSource, dimension);
        }
    }
}
