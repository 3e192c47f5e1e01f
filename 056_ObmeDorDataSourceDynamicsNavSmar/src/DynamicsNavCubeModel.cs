/*
 * Builds cube relationships that join data-source table pipelines to financial dimension
 * pipelines, for one data-source package. The outer class keeps one worker per configured data
 * source id, created on first request and reused for as long as this instance lives. Each worker
 * reads the data source's enabled financial source dimensions and its table-link metadata once, on
 * first use. It also keeps the dimension pipeline it resolves for each dimension. A table pipeline
 * gets relationships only when its primary table is listed as a foreign-key table in those links,
 * and each relationship joins on the dimension-set and company columns.
 */
using Autofac.AttributeExtensions;
using System.Collections.Concurrent;
using Pelvazo.DataSource.DynamicsNav.Api;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.Cube;
using ObmeDor.Core.Source;
using ObmeDor.CubeModelBuilders;
using ObmeDor.CubeModel;
using ObmeDor.DataSource.DynamicsNav.Smart.Metadata;
using ObmeDor.DataSource.DynamicsNav.Smart.ReportingDimensions.FinancialDimensions;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;
using ObmeDor.FinancialDimensionsUI;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using Pelvazo.JsonSerialization;

namespace ObmeDor.DataSource.DynamicsNav.Smart;

[InstancePerLifetimeScope(As = new[] {typeof(ISmartDataSourceCubeModel)})]
public class DynamicsNavCubeModel : ISmartDataSourceCubeModel
{
	// One worker per data source id; because the class is registered per lifetime scope, each
	// worker's lazily loaded lists last for that scope and later changes to the data source's
	// dimensions within it are not picked up.
	private readonly ConcurrentDictionary<DomainObjectId, NavCubeModelWorker> _workers;
	private readonly IReadOnlyModel                                           _model;
	private readonly ICubeModelIdentifiersGenerator                           _cubeModelIdentifiersGenerator;
	private readonly ILocalizedStringGenerator                                _localizedStringGenerator;
	private readonly IColumnGenerator                                         _columnGenerator;
	private readonly IDynamicsNavFinancialDimensionPipelineResolver           _financialDimensionPipelineResolver;
	private readonly IPipelineReferenceFactory                                _pipelineReferenceFactory;

	public DynamicsNavCubeModel(
		IReadOnlyModel                                  model,
		ICubeModelIdentifiersGenerator                  cubeModelIdentifiersGenerator,
		ILocalizedStringGenerator                       localizedStringGenerator,
		IColumnGenerator                                columnGenerator,
		IDynamicsNavFinancialDimensionPipelineResolver  financialDimensionPipelineResolver,
		IPipelineReferenceFactory                       pipelineReferenceFactory)
	{
		_model                              = model;
		_cubeModelIdentifiersGenerator      = cubeModelIdentifiersGenerator;
		_localizedStringGenerator           = localizedStringGenerator;
		_columnGenerator                    = columnGenerator;
		_financialDimensionPipelineResolver = financialDimensionPipelineResolver;
		_pipelineReferenceFactory           = pipelineReferenceFactory;
		_workers                            = new ConcurrentDictionary<DomainObjectId, NavCubeModelWorker>();
	}

	// The only package this model reports applying to.
	public IEnumerable<DataSourcePackageId> AppliesTo => new[] {DynamicsNavPackages.NavPackageId};

	public IReadOnlyList<CalculatedColumn> CalculatedColumns(
		IPipeline<IFromDataSourceTableLoader>	pipeline,
		IConfiguredDataSource					dataSource)
	{
		// No calculated columns are contributed for any pipeline.
		return Array.Empty<CalculatedColumn>();
	}

	public IReadOnlyList<ISmartRelationship> DimensionRelationships(
		IPipeline<IFromDataSourceTableLoader>	pipeline,
		IConfiguredDataSource					dataSource)
	{
		// Models whose source-dimensions version is below 2 get no dimension relationships; from
		// version 2 on, the per-data-source worker builds them.
		return _model.SourceDimensionsVersion < 2
			? Array.Empty<ISmartRelationship>()
			: GetWorker(dataSource).DimensionRelationships(pipeline);
	}

	private NavCubeModelWorker GetWorker(IConfiguredDataSource dataSource)
	{
		// Under a race GetOrAdd may run the factory more than once but keeps a single worker;
		// creating one is cheap because its lists are only loaded on first use.
		return _workers.GetOrAdd
			(
				 dataSource.Id
				,_ => CreateWorker(dataSource)
			);
	}

	private NavCubeModelWorker CreateWorker(IConfiguredDataSource dataSource)
	{
		return new NavCubeModelWorker
			(
				 _cubeModelIdentifiersGenerator
				,_localizedStringGenerator
				,_columnGenerator
				,_financialDimensionPipelineResolver
				,_model
				,dataSource
				,_pipelineReferenceFactory
			);
	}

	// Per-data-source state: holds the lazily read dimension list and link metadata, plus a cache
	// of resolved dimension pipelines, so repeated calls for tables of the same source reuse them.
	private class NavCubeModelWorker
	{
		private readonly ICubeModelIdentifiersGenerator                       _cubeModelIdentifiersGenerator;
		private readonly ILocalizedStringGenerator                            _localizedStringGenerator;
		private readonly IColumnGenerator                                     _columnGenerator;
		private readonly IDynamicsNavFinancialDimensionPipelineResolver       _financialDimensionPipelineResolver;
		private readonly IReadOnlyModel                                       _model;
		private readonly IConfiguredDataSource                                _dataSource;
		/// <summary>
		/// Lazy with its default thread-safe mode runs the loader at most once, so concurrent
		/// callers share one result.
		/// </summary>
		private readonly Lazy<IReadOnlyList<KnownNavDimension>>               _financialDimensions;
		private readonly Lazy<IReadOnlyList<TableLink>>                       _dimensionLinks;
		/// <summary>
		/// Also caches null results, so a dimension whose pipeline is invalid or not from the
		/// dimension table stays skipped for the worker's lifetime.
		/// </summary>
		private readonly ConcurrentDictionary<DynamicsNavDimension, IPipeline> _financialDimensionPipelines;

		public NavCubeModelWorker(
			ICubeModelIdentifiersGenerator                       cubeModelIdentifiersGenerator,
			ILocalizedStringGenerator                            localizedStringGenerator,
			IColumnGenerator                                     columnGenerator,
			IDynamicsNavFinancialDimensionPipelineResolver       financialDimensionPipelineResolver,
			IReadOnlyModel                                       model,
			IConfiguredDataSource                                dataSource,
			IPipelineReferenceFactory                            pipelineReferenceFactory)
		{
			_cubeModelIdentifiersGenerator      = cubeModelIdentifiersGenerator;
			_localizedStringGenerator           = localizedStringGenerator;
			_columnGenerator                    = columnGenerator;
			_financialDimensionPipelineResolver = financialDimensionPipelineResolver;
			_model                              = model;
			_dataSource                         = dataSource;
			_financialDimensions                = new Lazy<IReadOnlyList<KnownNavDimension>> (() => KnownFinancialDimensions (dataSource,pipelineReferenceFactory));
			_dimensionLinks                     = new Lazy<IReadOnlyList<TableLink>> (() => DimensionTableLinks (dataSource));
			_financialDimensionPipelines        = new ConcurrentDictionary<DynamicsNavDimension, IPipeline> ();
		}

		public IReadOnlyList<ISmartRelationship> DimensionRelationships(IPipeline<IFromDataSourceTableLoader> pipeline)
		{
			// A pipeline without a primary source table cannot be matched against the link
			// metadata.
			if (pipeline.Loader.PrimarySourceTable == null)
				return Array.Empty<ISmartRelationship>();

			// Tables that hold the dimension data itself are excluded from getting dimension
			// relationships.
			if (pipeline.Loader.PrimarySourceTable.Table == DynamicsNavSchema.Dimensions.TableName || pipeline.Loader.PrimarySourceTable.Table == "Dimension Set Entry" || pipeline.Loader.PrimarySourceTable.Table == "Dimension Value")
				return Array.Empty<ISmartRelationship>();

			var knownDimensions = _financialDimensions.Value;

			// Cheap exits come first: no enabled financial dimensions, or a table not named as a
			// foreign-key table in the links, means no relationships.
			if (knownDimensions.None ())
				return Array.Empty<ISmartRelationship>();

			if (_dimensionLinks.Value.None (v => v.ForeignKeyTable == pipeline.Loader.PrimarySourceTable.Table))
				return Array.Empty<ISmartRelationship>();

			// ToArray runs the iterator immediately so callers get a fixed list rather than a
			// sequence that re-resolves columns each time it is enumerated.
			return GetRelationships (pipeline,knownDimensions).ToArray ();
		}

		private IEnumerable<ISmartRelationship> GetRelationships(IPipeline<IFromDataSourceTableLoader> pipeline,IReadOnlyList<KnownNavDimension> dimensions)
		{
			var thisTableSchema     = pipeline.Schema;
			// The schema indexer yields null for a missing column; the table must have both the
			// dimension-set and company columns, otherwise no relationship is built for any
			// dimension.
			var fkDimensionSetColumn = thisTableSchema [DimensionSetColumnId];
			if (fkDimensionSetColumn == null)
				yield break;

			var fkCompanyColumn = thisTableSchema [CompanyColumnId];
			if (fkCompanyColumn == null)
				yield break;

			foreach (var dimension in dimensions)
			{
				var dimensionPipeline = FindDimensionPipeline (dimension);
				if (dimensionPipeline == null)
					continue;

				// A dimension pipeline is skipped if its dimension analytics are disabled, run in
				// lite mode, or it uses Auto materialization.
				if (!dimensionPipeline.Analytics.DimensionAnalytics.Enabled)
					continue;

				if (dimensionPipeline.Analytics.DimensionAnalytics.LiteMode)
					continue;

				if (dimensionPipeline.MaterializationMode == PipelineMaterializationMode.Auto)
					continue;

				var dimensionPipelineSchema = dimensionPipeline.Schema;
				// The dimension pipeline must expose the same two columns to act as the
				// primary-key side.
				var pkDimensionSetColumn    = dimensionPipelineSchema [DimensionSetColumnId];
				if (pkDimensionSetColumn == null)
					continue;

				var pkCompanyColumn = dimensionPipelineSchema [CompanyColumnId];
				if (pkCompanyColumn == null)
					continue;

				// Composite key of two pairs, each as (foreign-key column on this table,
				// primary-key column on the dimension): dimension-set id to dimension-set id, then
				// company to company.
				var cCubeDimensionForeignKeyColumns = new[]
				{
					(
					  _columnGenerator.Generate (pipeline,fkDimensionSetColumn,ColumnType.Fk)
					 ,_columnGenerator.Generate (dimensionPipeline,pkDimensionSetColumn,ColumnType.Pk)
					)
				   ,
					(
					  _columnGenerator.Generate (pipeline,fkCompanyColumn,ColumnType.Fk)
					 ,_columnGenerator.Generate (dimensionPipeline,pkCompanyColumn,ColumnType.Pk)
					)
				};

				// Id, name and captions come from the dimension pipeline, so each table gets one
				// relationship per usable financial dimension.
				yield return new SmartRegularRelationship
					(
						_cubeModelIdentifiersGenerator.GenerateCubeDimensionId (dimensionPipeline)
					   ,_cubeModelIdentifiersGenerator.GenerateCubeDimensionName (dimensionPipeline)
					   ,_localizedStringGenerator.Generate (dimensionPipeline.DerivedPipelineName.Display)
					   ,_localizedStringGenerator.Generate (dimensionPipeline.Description)
					   ,cCubeDimensionForeignKeyColumns
					   ,dimensionPipeline
					);
			}
		}

		private IPipeline? FindDimensionPipeline(KnownNavDimension dimension)
		{
			// Resolves each dimension once per worker; the captured dimension supplies the
			// pipeline reference stored with it.
			return _financialDimensionPipelines.GetOrAdd
				(
					 dimension.Dimension
					,d => ResolveFromDimensionTable (d, dimension.CreatedPipeline)
				);
		}

		private IPipeline? ResolveFromDimensionTable(
			DynamicsNavDimension dimension,
			IPipelineReference createdPipeline)
		{
			// An invalid reference gives null, which is cached and makes GetRelationships skip
			// this dimension.
			if (!createdPipeline.IsValid)
				return null;

			var pipeline = createdPipeline.Resolve();
			// The resolved pipeline is used only when the resolver confirms it is built from the
			// dimension table for this model, data source and dimension.
			return !_financialDimensionPipelineResolver.IsFromDimensionTable (_model,pipeline,_dataSource,dimension)
				? null
				: pipeline;
		}

		/// <summary>
		/// A fresh ColumnId is created on every access; both ids are used as schema lookup keys on
		/// both sides of the join.
		/// </summary>
		private static ColumnId DimensionSetColumnId => new (DynamicsNavSchema.DimensionSetEntry.Columns.DimensionSetId);
		private static ColumnId CompanyColumnId      => new ("Pelvazo_Company");

		private static IReadOnlyList<KnownNavDimension> KnownFinancialDimensions(
			IConfiguredDataSource			dataSource,
			IPipelineReferenceFactory		pipelineReferenceFactory)
		{
			// Keeps only financial dimensions that are enabled and have a created pipeline, which
			// is why the null-forgiving CreatedPipeline access below does not meet null.
			return dataSource
					.KnownSourceDimensions
					.SourceDimensions
					.Where (d => d.DimensionType == SourceDimensionType.Financial)
					.Where (d => d is {IsEnabled: true, CreatedPipeline: not null})
					.Select (d => new KnownNavDimension (new DynamicsNavDimension (new DynamicsNavDimensionCode (d.Id),d.Name),pipelineReferenceFactory.CreatePipelineReference (d.CreatedPipeline!)))
					.ToArray ();
		}

		private static IReadOnlyList<TableLink> DimensionTableLinks(IConfiguredDataSource dataSource)
		{
			// If the metadata deserializes to null, an empty link list is used, so
			// DimensionRelationships returns nothing for every table.
			return dataSource.KnownSourceDimensions.Metadata.PelvazoFromCleanJson<DynamicsNavSourceDimensionMetadata> ()?.Unpack () ?? Array.Empty<TableLink>();
		}

		private record KnownNavDimension(DynamicsNavDimension Dimension,IPipelineReference CreatedPipeline);
	}
}
