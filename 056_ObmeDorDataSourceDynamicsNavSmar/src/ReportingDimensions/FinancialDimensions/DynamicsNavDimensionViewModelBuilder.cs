/*
 * Builds the list of Dynamics NAV dimensions that a financial-dimension UI displays, with each one
 * flagged for whether a pipeline already exists for it. Build fetches the available dimensions for
 * the data source, turns each into a view model and sorts the list by display name. How existence
 * is decided depends on the model: from SourceDimensionsVersion 2 onward it is checked against the
 * data source's known source dimensions and their created pipeline. Older models hand the whole
 * check to the pipeline resolver.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsNav.Smart.Metadata;
using ObmeDor.FinancialDimensionsUI;

namespace ObmeDor.DataSource.DynamicsNav.Smart.ReportingDimensions.FinancialDimensions
{
	public class DynamicsNavDimensionViewModelBuilder
	{
		private readonly IReadOnlyModel _model;
		private readonly IDynamicsNavFinancialDimensionPipelineResolver _financialDimensionPipelineResolver;
		private readonly IDynamicsNavDimensions _availableDimensionsProvider;
		private readonly IPipelineReferenceFactory _pipelineReferenceFactory;

		public DynamicsNavDimensionViewModelBuilder(
			IReadOnlyModel model,
			IDynamicsNavFinancialDimensionPipelineResolver financialDimensionPipelineResolver,
			IDynamicsNavDimensions availableDimensionsProvider, IPipelineReferenceFactory pipelineReferenceFactory)
		{
			_model = model;
			_financialDimensionPipelineResolver = financialDimensionPipelineResolver;
			_availableDimensionsProvider = availableDimensionsProvider;
			_pipelineReferenceFactory = pipelineReferenceFactory;
		}

		/// <summary>
		/// The display name joins name and code, so a dimension named "Department" with code "DEPT"
		/// shows as "Department (DEPT)". Sorting uses this combined string, which means two
		/// dimensions with the same name are then ordered by code.
		/// </summary>
		public async Task<IReadOnlyList<DimensionViewModel>> Build(
			IConfiguredDataSource dataSource,
			CancellationToken cancellationToken) =>
			(await _availableDimensionsProvider.GetDimensions(dataSource, cancellationToken).ConfigureAwait(false))
			.Select(d => new DimensionViewModel
			{
				Id = (string)d.Code, Name = $"{d.Name} ({d.Code})",
				IsExisting = _model.SourceDimensionsVersion >= 2
				             ? IsPipelineCreated(dataSource, d)
				             : _financialDimensionPipelineResolver.IsPipelineCreated(_model, dataSource, d)
			})
			.OrderBy(r => r.Name)
			.ToList();

		/// <summary>
		/// Returns false when no matching financial source dimension is known, when it is disabled,
		/// or when it has no created pipeline. Otherwise the pipeline reference must be valid and
		/// the resolved pipeline must come from this dimension's table.
		/// </summary>
		private bool IsPipelineCreated(IConfiguredDataSource dataSource, IDynamicsNavDimension dimension)
		{
			var sourceDimension = dataSource.KnownSourceDimensions.SourceDimensions.FirstOrDefault(d =>
				IsMatchingFinancialDimension(d, dimension));
			if (sourceDimension == null
			    || !sourceDimension.IsEnabled
			    || sourceDimension.CreatedPipeline == null)
				return false;

			var pipeline = _pipelineReferenceFactory.CreatePipelineReference(sourceDimension.CreatedPipeline);
			return pipeline.IsValid
			       && _financialDimensionPipelineResolver.IsFromDimensionTable(
				       _model, pipeline.Resolve(), dataSource, dimension);
		}

		/// <summary>
		/// Both the type and the Id must match, so a non-financial source dimension with the same
		/// Id as the code is ignored.
		/// </summary>
		private static bool IsMatchingFinancialDimension(SourceDimension sourceDimension,
			IDynamicsNavDimension dimension) =>
			sourceDimension.DimensionType == SourceDimensionType.Financial
			&& sourceDimension.Id == (string)dimension.Code;
	}
}
