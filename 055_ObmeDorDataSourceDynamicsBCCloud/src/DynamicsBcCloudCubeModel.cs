/*
 * Builds cube relationships for BC Cloud data sources, linking a fact pipeline to each usable
 * financial dimension pipeline through two columns: the dimension set id and the company. The
 * outer model keeps one worker per data source id in a concurrent dictionary, created on first
 * request and reused afterwards. Each worker lazily reads the enabled financial dimensions and the
 * stored dimension table links from the data source's known source dimensions. Relationship
 * generation first filters the pipeline by its primary source table. It then resolves and caches
 * each dimension's pipeline, skips unusable ones, and maps both columns as foreign key to primary
 * key.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using Pelvazo.DataSource.DynamicsBCCloud.Api;
using Pelvazo.JsonSerialization;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.Cube;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.CubeModel;
using ObmeDor.CubeModelBuilders;
using ObmeDor.DataSource.DynamicsBCCloud.Smart;
using ObmeDor.DataSource.DynamicsBCCloud.Smart.ReportingDimensions.FinancialDimensions;
using ObmeDor.DataSource.DynamicsBCCloud.Smart.Metadata;
using ObmeDor.FinancialDimensions;
using ObmeDor.FinancialDimensionsUI;
using Pelvazo.Utilities;

namespace ObmeDor.DataSource.DynamicsBcCloud.Smart;

/// <summary>
///     Implements stable cube dimensions for financial dimensions of <see cref="DynamicsBCCloudPackages.BcCloudPackageId"/>.
/// </summary>
[InstancePerLifetimeScope(As = [typeof(ISmartDataSourceCubeModel)])]
public class DynamicsBcCloudCubeModel : ISmartDataSourceCubeModel
{
    /// <summary>
    /// These services are stored only to be handed unchanged to every worker built by CreateWorker.
    /// </summary>
    private readonly ICubeModelIdentifiersGenerator cubeModelIdentifiersGenerator;
    private readonly ILocalizedStringGenerator localizedStringGenerator;
    private readonly IColumnGenerator columnGenerator;
    private readonly IDynamicsBcCloudFinancialDimensionPipelineResolver financialDimensionPipelineResolver;
    private readonly IPipelineReferenceFactory pipelineReferenceFactory;

    /// <summary>
    ///     Creates a new instance of <see cref="DynamicsBcCloudCubeModel"/>.
    /// </summary>
    public DynamicsBcCloudCubeModel(ICubeModelIdentifiersGenerator cubeModelIdentifiersGenerator,
                                    ILocalizedStringGenerator localizedStringGenerator,
                                    IColumnGenerator columnGenerator,
                                    IDynamicsBcCloudFinancialDimensionPipelineResolver financialDimensionPipelineResolver,
                                    IPipelineReferenceFactory pipelineReferenceFactory)
    {
        this.cubeModelIdentifiersGenerator = cubeModelIdentifiersGenerator;
        this.localizedStringGenerator = localizedStringGenerator;
        this.columnGenerator = columnGenerator;
        this.financialDimensionPipelineResolver = financialDimensionPipelineResolver;
        this.pipelineReferenceFactory = pipelineReferenceFactory;
    }

    /// <inheritdoc cref="ISmartDataSourceCubeModel.AppliesTo"/>
    public IEnumerable<DataSourcePackageId> AppliesTo
    {
        get
        {
            // Yields exactly one package id, so this model applies to the BC Cloud package alone.
            yield return DynamicsBCCloudPackages.BcCloudPackageId;
        }
    }

    /// <inheritdoc cref="ISmartDataSourceCubeModel.CalculatedColumns"/>
    public IReadOnlyList<CalculatedColumn> CalculatedColumns(IPipeline<IFromDataSourceTableLoader> pipeline, IConfiguredDataSource dataSource)
    {
        // No calculated columns are added for any pipeline or data source.
        return Array.Empty<CalculatedColumn>();
    }

    /// <inheritdoc cref="ISmartDataSourceCubeModel.DimensionRelationships"/>
    public IReadOnlyList<ISmartRelationship> DimensionRelationships(IPipeline<IFromDataSourceTableLoader> pipeline, IConfiguredDataSource dataSource)
    {
        // The worker is looked up by data source id, so a worker created earlier for the same id
        // keeps the dataSource instance it was built with.
        return GetWorker(dataSource).DimensionRelationships(pipeline);
    }

    /// <summary>
    ///     Gets a dedicated worker that generates the cube model for a data source.
    /// </summary>
    private BcCloudCubeModelWorker GetWorker(IConfiguredDataSource dataSource)
    {
        // GetOrAdd stores a single worker per id; under concurrent first calls the factory may run
        // more than once, but only one result is kept.
        return this._workers.GetOrAdd(dataSource.Id, (_) =>
        {
            return CreateWorker(dataSource);
        });
    }

    /// <summary>
    ///     Creates a new worker that generates the cube model for a data source.
    /// </summary>
    private BcCloudCubeModelWorker CreateWorker(IConfiguredDataSource dataSource)
    {
        return new BcCloudCubeModelWorker(
            cubeModelIdentifiersGenerator,
            localizedStringGenerator,
            columnGenerator,
            financialDimensionPipelineResolver,
            dataSource,
            pipelineReferenceFactory);
    }

    /// <summary>
    /// Entries are never removed here, so a worker's lazily loaded dimensions, links and pipeline
    /// cache reflect the data source as it was at first use.
    /// </summary>
    private readonly ConcurrentDictionary<DomainObjectId, BcCloudCubeModelWorker> _workers = new();

    /// <summary>
    ///     Handles a single configured BC Cloud data source.
    /// </summary>
    private class BcCloudCubeModelWorker
    {
        private readonly ICubeModelIdentifiersGenerator cubeModelIdentifiersGenerator;
        private readonly ILocalizedStringGenerator localizedStringGenerator;
        private readonly IColumnGenerator columnGenerator;
        private readonly IDynamicsBcCloudFinancialDimensionPipelineResolver financialDimensionPipelineResolver;
        private readonly IConfiguredDataSource dataSource;
        private readonly Lazy<IReadOnlyList<KnownBcCloudDimension>> _financialDimensions;
        private readonly Lazy<IReadOnlyList<TableLink>> _dimensionLinks;
        /// <summary>
        /// Caches null results too, so a dimension whose pipeline was rejected stays rejected for
        /// this worker's lifetime.
        /// </summary>
        private readonly ConcurrentDictionary<DynamicsBcCloudDimension, IPipeline?> _financialDimensionPipelines;

        /// <summary>
        ///     Creates a new instance of <see cref="BcCloudCubeModelWorker"/>.
        /// </summary>
        public BcCloudCubeModelWorker(ICubeModelIdentifiersGenerator cubeModelIdentifiersGenerator,
                                      ILocalizedStringGenerator localizedStringGenerator,
                                      IColumnGenerator columnGenerator,
                                      IDynamicsBcCloudFinancialDimensionPipelineResolver financialDimensionPipelineResolver,
                                      IConfiguredDataSource dataSource,
                                      IPipelineReferenceFactory pipelineReferenceFactory)
        {
            this.cubeModelIdentifiersGenerator = cubeModelIdentifiersGenerator;
            this.localizedStringGenerator = localizedStringGenerator;
            this.columnGenerator = columnGenerator;
            this.financialDimensionPipelineResolver = financialDimensionPipelineResolver;
            this.dataSource = dataSource;
            // Both lists are computed once, on first access to Value, and then reused by every
            // later relationship request.
            _financialDimensions = new Lazy<IReadOnlyList<KnownBcCloudDimension>>(() => KnownFinancialDimensions(dataSource, pipelineReferenceFactory));
            _dimensionLinks = new Lazy<IReadOnlyList<TableLink>>(() => DimensionTableLinks(dataSource));
            _financialDimensionPipelines = new ConcurrentDictionary<DynamicsBcCloudDimension, IPipeline?>();
        }

        /// <summary>
        ///     Dimension set column id.
        /// </summary>
        private static ColumnId DimensionSetColumnId => new(DynamicsBcCloudSchema.DimensionSetEntry.Columns.DimensionSetId);

        /// <summary>
        ///     Company column id.
        /// </summary>
        private static ColumnId CompanyColumnId => new("Pelvazo_Company");

        /// <summary>
        ///     Gets the configured financial dimensions.
        /// </summary>
        private static IReadOnlyList<KnownBcCloudDimension> KnownFinancialDimensions(IConfiguredDataSource dataSource, IPipelineReferenceFactory pipelineReferenceFactory)
        {
            // Keeps only financial source dimensions that are enabled and have a created pipeline.
            // For example, three financial dimensions, one disabled and one with no pipeline,
            // yield a single entry.
            return dataSource.KnownSourceDimensions.SourceDimensions
                .Where(d => d.DimensionType == SourceDimensionType.Financial)
                .Where(d => d.IsEnabled && d.CreatedPipeline != null)
                .Select(d =>
                {
                    // The dimension code comes from the source dimension Id, and the name is
                    // assumed non-null.
                    var dimension = new DynamicsBcCloudDimension(new DynamicsBcCloudDimensionCode(d.Id), d.Name!);
                    var pipeline = pipelineReferenceFactory.CreatePipelineReference(d.CreatedPipeline!);
                    return new KnownBcCloudDimension(dimension, pipeline);
                })
                .ToArray();
        }

        /// <summary>
        ///     Gets the stored dimension links of a data source.
        /// </summary>
        private static IReadOnlyList<TableLink> DimensionTableLinks(IConfiguredDataSource dataSource)
        {
            // Deserializes the stored metadata JSON and unpacks it into table links. A null result
            // becomes an empty list, which makes the table check below reject every pipeline.
            var metadata = dataSource.KnownSourceDimensions.Metadata.PelvazoFromCleanJson<DynamicsBcCloudSourceDimensionMetadata>()?.Unpack();
            return metadata ?? Array.Empty<TableLink>();
        }

        /// <summary>
        ///     Generates the relationships between <paramref name="pipeline"/> and all relevant dimensions.
        /// </summary>
        public IReadOnlyList<ISmartRelationship> DimensionRelationships(IPipeline<IFromDataSourceTableLoader> pipeline)
        {
            // A pipeline without a primary source table gets no relationships.
            if (pipeline.Loader.PrimarySourceTable == null)
            {
                return Array.Empty<ISmartRelationship>();
            }

            // Tables named Dimension or Dimension_Set_Entry are excluded outright.
            if (pipeline.Loader.PrimarySourceTable.Table == "Dimension" ||
                pipeline.Loader.PrimarySourceTable.Table == "Dimension_Set_Entry")
            {
                return Array.Empty<ISmartRelationship>();
            }

            // The first access here triggers loading of the configured financial dimensions.
            var dimensions = _financialDimensions.Value;
            if (dimensions.None())
            {
                return Array.Empty<ISmartRelationship>();
            }

            // Continues only if some stored link names this table as its foreign key table,
            // compared by exact string equality.
            if (_dimensionLinks.Value.None(v => (string)v.ForeignKeyTable == pipeline.Loader.PrimarySourceTable.Table))
            {
                return Array.Empty<ISmartRelationship>();
            }

            // ToArray materializes the whole lazy sequence, so every dimension is resolved and
            // checked during this call.
            return GetRelationships(pipeline, dimensions).ToArray();
        }

        /// <summary>
        ///     Yield return createions one by one to improve performance when only the first relationships are queried.
        /// </summary>
        private IEnumerable<ISmartRelationship> GetRelationships(IPipeline<IFromDataSourceTableLoader> pipeline, IReadOnlyList<KnownBcCloudDimension> dimensions)
        {
            // The fact schema must contain both the dimension set and company columns; if either
            // is missing, no relationship is produced for any dimension.
            IPipelineTableSchema schema = pipeline.Schema;

            // Dimension set column
            IColumn? fkDimensionSetColumn = schema[DimensionSetColumnId];
            if (fkDimensionSetColumn is null)
            {
                yield break;
            }

            // Company column
            IColumn? fkCompanyColumn = schema[CompanyColumnId];
            if (fkCompanyColumn is null)
            {
                yield break;
            }

            // Relationships come out in the order of the configured dimension list.
            foreach (var dimension in dimensions)
            {
                IPipeline? dimensionPipeline = this.FindDimensionPipeline(dimension);
                // Skips dimensions whose pipeline could not be resolved, whose dimension analytics
                // are disabled or in lite mode, or whose materialization mode is Auto.
                if (dimensionPipeline == null ||
                    !dimensionPipeline.Analytics.DimensionAnalytics.Enabled ||
                    dimensionPipeline.Analytics.DimensionAnalytics.LiteMode ||
                    dimensionPipeline.MaterializationMode == PipelineMaterializationMode.Auto)
                {
                    continue;
                }

                IPipelineTableSchema dimSchema = dimensionPipeline.Schema;

                // Dimension set column
                IColumn? pkDimensionSetColumn = dimSchema[DimensionSetColumnId];
                // The dimension pipeline must expose the same two column ids as the fact pipeline,
                // or this dimension is skipped.
                if (pkDimensionSetColumn is null)
                {
                    continue;
                }

                // Company column
                IColumn? pkCompanyColumn = dimSchema[CompanyColumnId];
                if (pkCompanyColumn is null)
                {
                    continue;
                }

                // The id and name come from the identifiers generator and the labels are localized
                // from the dimension pipeline. Mappings pair the fact's foreign key with the
                // dimension's primary key, dimension set first and company second, so rows join
                // only when both values match.
                yield return new SmartRegularRelationship(
                    cubeModelIdentifiersGenerator.GenerateCubeDimensionId(dimensionPipeline),
                    cubeModelIdentifiersGenerator.GenerateCubeDimensionName(dimensionPipeline),
                    localizedStringGenerator.Generate(dimensionPipeline.DerivedPipelineName.Display),
                    localizedStringGenerator.Generate(dimensionPipeline.Description),
                    Mappings: new (CColumn, CColumn)[]
                    {
                    // Dimension set
                    (columnGenerator.Generate(pipeline, fkDimensionSetColumn, ColumnType.Fk), columnGenerator.Generate(dimensionPipeline, pkDimensionSetColumn, ColumnType.Pk)),
                    // Company
                    (columnGenerator.Generate(pipeline, fkCompanyColumn, ColumnType.Fk), columnGenerator.Generate(dimensionPipeline, pkCompanyColumn, ColumnType.Pk))
                    },
                    dimensionPipeline);
            }
        }

        /// <summary>
        ///     Tries to find the stored financial dimension pipeline.
        /// </summary>
        private IPipeline? FindDimensionPipeline(KnownBcCloudDimension dimension)
        {
            // Resolution runs once per dimension key, and its outcome, including null, is reused
            // on later calls.
            return this._financialDimensionPipelines.GetOrAdd(dimension.Dimension, (d) =>
                ResolveFromDimensionTable(d, dimension.CreatedPipeline)
            );
        }

        /// <summary>
        ///     Accepts only complete financial dimension tables.
        /// </summary>
        private IPipeline? ResolveFromDimensionTable(DynamicsBcCloudDimension dimension, IPipelineReference createdPipeline)
        {
            // An invalid reference returns null without attempting to resolve it.
            if (!createdPipeline.IsValid)
            {
                return null;
            }

            var pipeline = createdPipeline.Resolve();
            // The resolver decides whether the resolved pipeline is built from the dimension table
            // for this data source and dimension; if not, it is ignored.
            if (!financialDimensionPipelineResolver.IsFromDimensionTable(pipeline, dataSource, dimension))
            {
                return null;
            }

            return pipeline;
        }

        /// <summary>
        /// Pairs a configured dimension with the reference to the pipeline created for it.
        /// </summary>
        private record KnownBcCloudDimension(DynamicsBcCloudDimension Dimension, IPipelineReference CreatedPipeline);
    }
}
