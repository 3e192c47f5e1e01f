/*
 * Adds calculated dimension columns and matching relationships to pipelines loaded from Sage X3
 * tables, based on the financial dimensions known for a configured data source. The outer class
 * keeps one worker per data source id and returns nothing while the model's source dimensions
 * version is below 1. Each worker lazily loads the enabled financial dimensions and the table
 * links from the data source metadata, then filters the links down to the pipeline's primary
 * table. For each dimension whose pipeline resolves and passes the analytics checks, it builds one
 * SQL calculation, either returned directly or used as the foreign key of a relationship to that
 * dimension's pipeline.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Common.Schema;
using Pelvazo.JsonSerialization;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.Cube;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.CubeModel;
using ObmeDor.CubeModelBuilders;
using ObmeDor.DataSource.SageX3.Smart.ReportingDimensions.FinancialDimensions;
using ObmeDor.FinancialDimensionsUI;
using ObmeDor.SqlGraph;

namespace ObmeDor.DataSource.SageX3.Smart;

/// <summary>
/// Registered once per lifetime scope as ISmartDataSourceCubeModel, so the worker cache below lives
/// as long as that scope.
/// </summary>
[Autofac.AttributeExtensions.InstancePerLifetimeScope(As = [typeof(ISmartDataSourceCubeModel)])]
public class SageX3CubeModel(
    IReadOnlyModel model,
    ISageX3FinancialDimensionCalculationExpressionBuilder expressionBuilder,
    ISageX3DataSourceSchema sageX3Schema,
    ISageX3FinancialDimensionPipelineResolver financialDimensionPipelineResolver,
    IQuerySqlGenerator querySqlGenerator,
    ICubeModelIdentifiersGenerator cubeModelIdentifiersGenerator,
    ILocalizedStringGenerator localizedStringGenerator,
    IColumnGenerator columnGenerator,
    ISageX3ConfigurableSourceColumnNameGenerator columnNameGenerator,
    IPipelineReferenceFactory pipelineReferenceFactory)
    : ISmartDataSourceCubeModel
{
    /// <summary>
    /// Keyed by data source id, so the lazily loaded dimensions, links and resolved pipelines are
    /// reused across pipelines of the same data source.
    /// </summary>
    private readonly ConcurrentDictionary<DomainObjectId, SageX3CubeModelWorker> _workers = new();

    /// <summary>
    /// Applies to the SQL Server, Oracle and cloud Sage X3 packages.
    /// </summary>
    public IEnumerable<DataSourcePackageId> AppliesTo => [
        SageX3Packages.SageX3MsSqlServerPackageId,
        SageX3Packages.SageX3OraclePackageId,
        SageX3Packages.SageX3CloudPackageId
    ];

    public IReadOnlyList<CalculatedColumn> CalculatedColumns(IPipeline<IFromDataSourceTableLoader> pipeline, IConfiguredDataSource dataSource)
    {
        // A version below 1 means source dimensions are not in use, so no columns are added.
        if (model.SourceDimensionsVersion < 1)
        {
            return [];
        }
        return GetWorker(dataSource).CalculatedColumns(pipeline);
    }

    public IReadOnlyList<ISmartRelationship> DimensionRelationships(IPipeline<IFromDataSourceTableLoader> pipeline, IConfiguredDataSource dataSource)
    {
        if (model.SourceDimensionsVersion < 1)
        {
            return [];
        }
        return GetWorker(dataSource).DimensionRelationships(pipeline);
    }

    /// <summary>
    /// ConcurrentDictionary.GetOrAdd may run the factory more than once under contention but stores
    /// only one worker; that worker keeps the dataSource object passed on the first call for this
    /// id.
    /// </summary>
    private SageX3CubeModelWorker GetWorker(IConfiguredDataSource dataSource)
        => _workers.GetOrAdd(dataSource.Id, _ => CreateWorker(dataSource));

    private SageX3CubeModelWorker CreateWorker(IConfiguredDataSource dataSource)
        => new(sageX3Schema, financialDimensionPipelineResolver, expressionBuilder, querySqlGenerator, cubeModelIdentifiersGenerator, localizedStringGenerator, columnGenerator, columnNameGenerator, model, dataSource, pipelineReferenceFactory);

    /// <summary>
    /// Holds the per-data-source caches; CalculatedColumns and DimensionRelationships share them
    /// and apply the same early exits, so both see the same dimensions and links.
    /// </summary>
    private class SageX3CubeModelWorker(
        ISageX3DataSourceSchema sageX3Schema,
        ISageX3FinancialDimensionPipelineResolver financialDimensionPipelineResolver,
        ISageX3FinancialDimensionCalculationExpressionBuilder expressionBuilder,
        IQuerySqlGenerator querySqlGenerator,
        ICubeModelIdentifiersGenerator cubeModelIdentifiersGenerator,
        ILocalizedStringGenerator localizedStringGenerator,
        IColumnGenerator columnGenerator,
        ISageX3ConfigurableSourceColumnNameGenerator columnNameGenerator,
        IReadOnlyModel model,
        IConfiguredDataSource dataSource,
        IPipelineReferenceFactory pipelineReferenceFactory)
    {
        /// <summary>
        /// Lazy with default thread safety, so the dimension list and metadata JSON are each read
        /// once per worker.
        /// </summary>
        private readonly Lazy<IReadOnlyList<KnownSageX3Dimension>> _financialDimensions = new(() => KnownFinancialDimensions(dataSource, pipelineReferenceFactory));
        private readonly Lazy<IReadOnlyList<TableLink>> _dimensionLinks = new(() => DimensionTableLinks(dataSource));
        /// <summary>
        /// Null results are cached too, so a dimension whose pipeline did not resolve stays skipped
        /// for the worker's lifetime.
        /// </summary>
        private readonly ConcurrentDictionary<SageX3Dimension, IPipeline?> _financialDimensionPipelines = new();

        public IReadOnlyList<CalculatedColumn> CalculatedColumns(IPipeline<IFromDataSourceTableLoader> pipeline)
        {
            if (pipeline.Loader.PrimarySourceTable == null)
            {
                return [];
            }
            // Pipelines that load the dimensions table itself, or the GDIE table, get no dimension
            // columns.
            if (pipeline.Loader.PrimarySourceTable.Table == sageX3Schema.Dimensions.TableName
                || pipeline.Loader.PrimarySourceTable.Table == "GDIE")
            {
                return [];
            }

            var dimensions = _financialDimensions.Value;
            if (dimensions.None())
            {
                return [];
            }

            // Only links whose foreign key table matches this pipeline's primary table are used;
            // with none, there is nothing to join a dimension on.
            var tablelinksForThisPipeline = _dimensionLinks.Value.Where(l => LinkIsForThisTable(pipeline.Loader.PrimarySourceTable, l)).ToArray();
            if (tablelinksForThisPipeline.None())
            {
                return [];
            }

            return GetCalculations(pipeline, dimensions, tablelinksForThisPipeline).ToArray();
        }

        public IReadOnlyList<ISmartRelationship> DimensionRelationships(IPipeline<IFromDataSourceTableLoader> pipeline)
        {
            if (pipeline.Loader.PrimarySourceTable == null)
            {
                return [];
            }
            if (pipeline.Loader.PrimarySourceTable.Table == sageX3Schema.Dimensions.TableName
                || pipeline.Loader.PrimarySourceTable.Table == "GDIE")
            {
                return [];
            }

            var dimensions = _financialDimensions.Value;
            if (dimensions.None())
            {
                return [];
            }

            var tablelinksForThisPipeline = _dimensionLinks.Value.Where(l => LinkIsForThisTable(pipeline.Loader.PrimarySourceTable, l)).ToArray();
            if (tablelinksForThisPipeline.None())
            {
                return [];
            }

            return GetRelationships(pipeline, dimensions, tablelinksForThisPipeline).ToArray();
        }

        /// <summary>
        /// Matches on plain table name first, then falls back to a schema-qualified form.
        /// </summary>
        private static bool LinkIsForThisTable(VirtualTableId primarySourceTable, TableLink link)
        {
            if (link.ForeignKeyTable == primarySourceTable.Table)
            {
                return true;
            }

            // When the link's table name starts with "Pelvazo." and the primary table is in the
            // Pelvazo schema, the part of the name from the fifth character on is compared with
            // the table name.
            if (link.ForeignKeyTable.Value.StartsWith("Pelvazo.") && primarySourceTable.Schema == "Pelvazo")
            {
                var refererTableWithoutPelvazoSchema = link.ForeignKeyTable.Value;
                return refererTableWithoutPelvazoSchema[4..] == primarySourceTable.Table;
            }

            return false;
        }

        private IEnumerable<ISmartRelationship> GetRelationships(IPipeline<IFromDataSourceTableLoader> pipeline, IReadOnlyList<KnownSageX3Dimension> dimensions, IReadOnlyList<TableLink> tableLinks)
        {
            // Built only once a dimension passes every check and then reused, so pipelines without
            // usable dimensions never read their schema.
            var sourceColumnInfo = new Lazy<SourceColumnInfo>(() => GetSourceColumnInfo(pipeline));

            foreach (var dimension in dimensions)
            {
                var dimensionPipeline = FindDimensionPipeline(dimension);
                if (dimensionPipeline == null)
                {
                    continue;
                }
                // Dimensions whose analytics are disabled, in lite mode, or whose materialization
                // is Auto get no relationship.
                if (!dimensionPipeline.Analytics.DimensionAnalytics.Enabled || dimensionPipeline.Analytics.DimensionAnalytics.LiteMode || dimensionPipeline.MaterializationMode == PipelineMaterializationMode.Auto)
                {
                    continue;
                }

                // The dimension pipeline must expose the configured dimension column to serve as
                // the primary key side.
                var dimensionColumn = dimensionPipeline.Schema[DimensionColumnId];
                if (dimensionColumn == null)
                {
                    continue;
                }

                var (sourceColumns, nameLookup) = sourceColumnInfo.Value;
                var calculatedColumn = BuildDimensionCalculation(tableLinks, dimension.Dimension, sourceColumns, nameLookup);

                // Joins the calculated column, as foreign key on this pipeline, to the dimension
                // column, as primary key on the dimension pipeline; the id, name and display
                // strings come from the dimension pipeline.
                yield return new SmartRegularRelationship(
                    cubeModelIdentifiersGenerator.GenerateCubeDimensionId(dimensionPipeline),
                    cubeModelIdentifiersGenerator.GenerateCubeDimensionName(dimensionPipeline),
                    localizedStringGenerator.Generate(dimensionPipeline.DerivedPipelineName.Display),
                    localizedStringGenerator.Generate(dimensionPipeline.Description),
                    [(columnGenerator.Generate(pipeline, calculatedColumn, ColumnType.Fk), columnGenerator.Generate(dimensionPipeline, dimensionColumn, ColumnType.Pk))],
                    dimensionPipeline
                );
            }
        }

        /// <summary>
        /// Uses exactly the same filters as GetRelationships, so every relationship's foreign key
        /// column is one of the calculated columns returned here. For example, three enabled
        /// dimensions with one in lite mode yield two columns.
        /// </summary>
        private IEnumerable<CalculatedColumn> GetCalculations(IPipeline<IFromDataSourceTableLoader> pipeline, IReadOnlyList<KnownSageX3Dimension> dimensions, IReadOnlyList<TableLink> tableLinks)
        {
            var sourceColumnInfo = new Lazy<SourceColumnInfo>(() => GetSourceColumnInfo(pipeline));
            foreach (var dimension in dimensions)
            {
                var dimensionPipeline = FindDimensionPipeline(dimension);
                if (dimensionPipeline == null)
                {
                    continue;
                }
                if (!dimensionPipeline.Analytics.DimensionAnalytics.Enabled || dimensionPipeline.Analytics.DimensionAnalytics.LiteMode || dimensionPipeline.MaterializationMode == PipelineMaterializationMode.Auto)
                {
                    continue;
                }

                var dimensionColumn = dimensionPipeline.Schema[DimensionColumnId];
                if (dimensionColumn == null)
                {
                    continue;
                }

                var (sourceColumns, nameLookup) = sourceColumnInfo.Value;
                var calculatedColumn = BuildDimensionCalculation(tableLinks, dimension.Dimension, sourceColumns, nameLookup);
                yield return calculatedColumn;
            }
        }

        private CalculatedColumn BuildDimensionCalculation(IReadOnlyList<TableLink> tableLinksForLookupPipeline, SageX3Dimension dimension, IReadOnlyList<IColumn> sourceColumns, IReadOnlyDictionary<ColumnId, DatabaseName> nameLookup)
        {
            // The builder resolves a column's database name through nameLookup by column id.
            var calculationExpression = expressionBuilder.Build(dimension.Code, sourceColumns, tableLinksForLookupPipeline, dataSource, c => nameLookup[c.Id]);
            // The name depends only on the dimension code, so the column built here and the one in
            // a relationship carry the same name; the result is a 15-character string type.
            return new(
                CalculationName(dimension),
                calculationExpression.GenerateSql(querySqlGenerator),
                new StringDataType(15)
            );
        }

        /// <summary>
        /// Resolution runs once per dimension and the result, null or not, is cached.
        /// </summary>
        private IPipeline? FindDimensionPipeline(KnownSageX3Dimension dimension)
            => _financialDimensionPipelines.GetOrAdd(dimension.Dimension, d => ResolveFromDimensionTable(d, dimension.CreatedPipeline));

        private IPipeline? ResolveFromDimensionTable(SageX3Dimension dimension, IPipelineReference createdPipeline)
        {
            // An invalid reference yields null, which the callers skip.
            if (!createdPipeline.IsValid)
            {
                return null;
            }

            var dimensionPipeline = createdPipeline.Resolve();

            // The resolved pipeline is kept only if the resolver confirms it is built from the
            // dimension table for this dimension.
            if (!financialDimensionPipelineResolver.IsFromDimensionTable(model, dimensionPipeline, dataSource, dimension))
            {
                return null;
            }
            return dimensionPipeline;
        }

        /// <summary>
        /// Pairs each staging column with the pipeline schema column of the same id and drops
        /// staging columns absent from the schema; duplicate staging ids would make ToDictionary
        /// throw.
        /// </summary>
        private static SourceColumnInfo GetSourceColumnInfo(IPipeline<IFromDataSourceTableLoader> pipeline)
        {
            var pipelineSchema = pipeline.Schema;

            var sourceColumns = pipeline
                .Loader.StagingSchema.Columns
                .Select(c => (SchemaColumn: pipelineSchema[c.Id], StagingColumn: c))
                .Where(c => c.SchemaColumn != null)
                .ToArray();

            var columns = sourceColumns.Select(c => c.SchemaColumn!).ToArray();
            // Maps staging column id to the schema column's database name, used by the expression
            // builder.
            var nameLookup = sourceColumns.ToDictionary(c => c.StagingColumn.Id, c => c.SchemaColumn!.Name.Database);

            return new(
                columns,
                nameLookup
            );
        }

        /// <summary>
        /// Recomputed on every access from the data source's configured name for the dimensions
        /// table's dimension column.
        /// </summary>
        private ColumnId DimensionColumnId => new((string)columnNameGenerator.GetSourceColumnName(sageX3Schema.Dimensions.Columns.Dimension, dataSource));

        /// <summary>
        /// Keeps only financial dimensions that are enabled and have a created pipeline, wrapping
        /// each one's name and id with a reference to that pipeline.
        /// </summary>
        private static IReadOnlyList<KnownSageX3Dimension> KnownFinancialDimensions(IConfiguredDataSource dataSource, IPipelineReferenceFactory pipelineReferenceFactory)
            => dataSource.KnownSourceDimensions.SourceDimensions
                .Where(d => d.DimensionType == SourceDimensionType.Financial)
                .Where(d => d is { IsEnabled: true, CreatedPipeline : not null})
                .Select(d => new KnownSageX3Dimension(new(d.Name, new(d.Id)), pipelineReferenceFactory.CreatePipelineReference(d.CreatedPipeline!)))
                .ToArray();

        /// <summary>
        /// Deserializes the metadata JSON and unpacks it into table links; a null result falls back
        /// to an empty list.
        /// </summary>
        private static IReadOnlyList<TableLink> DimensionTableLinks(IConfiguredDataSource dataSource)
            => dataSource.KnownSourceDimensions.Metadata.PelvazoFromCleanJson<SageX3SourceDimensionMetadata>()?.Unpack() ?? [];

        private static string CalculationName(SageX3Dimension dimension)
            => $"Dimension {dimension.Code} 40DB2236-1DAE-4C33-A8AF-DF90AD2FA0FD";

        /// <summary>
        /// Schema columns and their name lookup, built together so both stay aligned.
        /// </summary>
        private record SourceColumnInfo(IReadOnlyList<IColumn> SourceColumns, IReadOnlyDictionary<ColumnId, DatabaseName> NameLookup);

        private record KnownSageX3Dimension(SageX3Dimension Dimension, IPipelineReference CreatedPipeline);
    }
}
