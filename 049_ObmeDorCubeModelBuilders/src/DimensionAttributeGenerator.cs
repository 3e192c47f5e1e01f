/*
 * Turns analytics metadata for pipeline table columns into cube-model dimension attributes, either
 * one plain attribute per column or, for natural hierarchies, one attribute per level plus an
 * optional companion attribute that orders that level. The three public Generate methods each work
 * out an id, a name, key columns, a property-of link and an order-by link. They then hand these to
 * CreateAttribute, which adds the caption, description, name and value columns and converted
 * enums. The instance is registered as a single shared instance, and it holds only readonly
 * injected services, so calls share no mutable state and can come in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using JetBrains.Annotations;
using Serilog;
using Pelvazo.Collections;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.CubeModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;
using Pelvazo.Utilities;
using AttributeDisplayType = ObmeDor.Core.Analytics.AttributeDisplayType;

namespace ObmeDor.CubeModelBuilders
{
    /// <summary>
    /// Registered through Autofac attribute extensions as one shared instance, exposed only as
    /// IDimensionAttributeGenerator.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IDimensionAttributeGenerator) })]
    public class DimensionAttributeGenerator : IDimensionAttributeGenerator
    {
        private readonly ICubeModelIdentifiersGenerator identifiersGenerator;
        private readonly IAttributeNameColumnProvider attributeNameColumnProvider;
        private readonly IAttributeKeyColumnsProvider keyColumnsProvider;
        private readonly IColumnGenerator columnGenerator;
        private readonly ILocalizedStringGenerator localizedStringGenerator;

        [UsedImplicitly]
        public DimensionAttributeGenerator(
            ICubeModelIdentifiersGenerator identifiersGenerator,
            IAttributeNameColumnProvider attributeNameColumnProvider,
            IAttributeKeyColumnsProvider keyColumnsProvider,
            IColumnGenerator columnGenerator,
            ILocalizedStringGenerator localizedStringGenerator)
        {
            this.identifiersGenerator = identifiersGenerator;
            this.attributeNameColumnProvider = attributeNameColumnProvider;
            this.keyColumnsProvider = keyColumnsProvider;
            this.columnGenerator = columnGenerator;
            this.localizedStringGenerator = localizedStringGenerator;
        }

        // Builds an attribute for an ordinary column, taking its display type straight from the
        // column's analytics.
        public DimensionAttribute Generate(
            IPipeline pipeline,
            IPipelineTableSchema schema,
            IColumn column,
            IAttributeAnalytics analytics,
            IDerivedColumnTranslations derivedColumnTranslations)
        {
            var attributeId = identifiersGenerator.GenerateAttributeId(column);
            var attributeName = identifiersGenerator.GenerateAttributeName(column);

            // The key columns come from keyColumnsProvider for this column alone, unlike hierarchy
            // levels, which also collect the keys of the levels above them.
            var attributeKeys = GenerateKeyColumns(pipeline, schema, column);

            var propertyOf = GetPropertyOfAttributeId(schema, analytics);
            var orderByAttributeId = GetOrderByAttributeId(pipeline, schema, analytics);

            return CreateAttribute(
                pipeline,
                schema,
                column,
                analytics,
                attributeId,
                attributeName,
                attributeKeys,
                propertyOf,
                orderByAttributeId,
                analytics.AttributeDisplayType,
                derivedColumnTranslations);
        }

        // Returns null when the level's attribute id resolves to no column in the schema, so
        // callers must expect missing levels.
        public DimensionAttribute GenerateNaturalHierarchyLevelAttribute(
            IPipeline pipeline,
            IPipelineTableSchema schema,
            IHierarchyAnalytics hierarchyAnalytics,
            HierarchyLevel level,
            IDerivedColumnTranslations derivedColumnTranslations)
        {
            var column = schema[level.AttributeId];
            if (column == null)
            {
                return null;
            }

            // Analytics are looked up by the level's attribute id, which is assumed to also be a
            // column id here.
            var analytics = pipeline.Analytics[level.AttributeId].AttributeAnalytics;

            var attributeId = identifiersGenerator.GenerateNaturalHierarchyLevelAttributeId(hierarchyAnalytics, column);
            var attributeName = identifiersGenerator.GenerateNaturalHierarchyLevelAttributeName(hierarchyAnalytics, column);

            var attributeKeys = GenerateNaturalHierarchyLevelKeyColumns(pipeline, schema, hierarchyAnalytics, column);

            var propertyOf = GenerateNaturalHierarchyPropertyOfAttributeId(pipeline, hierarchyAnalytics, level, schema);

            // This is the same identifier call that GenerateNaturalHierarchyOrderByAttribute uses,
            // with the same hierarchy, column and resolved order-by column, so the level's
            // order-by reference matches the id of the companion attribute built there.
            var orderByAttributeId = ResolveNaturalHierarchyOrderByColumn(pipeline, schema, hierarchyAnalytics, analytics)
                .Safe(c => identifiersGenerator.GenerateNaturalHierarchyOrderByAttributeId(hierarchyAnalytics, column, c));

            return CreateAttribute(
                pipeline,
                schema,
                column,
                analytics,
                attributeId,
                attributeName,
                attributeKeys,
                propertyOf,
                orderByAttributeId,
                AttributeDisplayType.NaturalHierarchyLevel,
                derivedColumnTranslations);
        }

        // Builds the companion attribute that orders a hierarchy level; it returns null when the
        // level column is missing or when no usable order-by column is resolved.
        public DimensionAttribute GenerateNaturalHierarchyOrderByAttribute(
            IPipeline pipeline,
            IPipelineTableSchema schema,
            IHierarchyAnalytics hierarchyAnalytics,
            HierarchyLevel level,
            IDerivedColumnTranslations derivedColumnTranslations)
        {
            var column = schema[level.AttributeId];
            if (column == null)
            {
                return null;
            }

            var analytics = pipeline.Analytics[level.AttributeId].AttributeAnalytics;

            var innerColumn = ResolveNaturalHierarchyOrderByColumn(pipeline, schema, hierarchyAnalytics, analytics);
            if (innerColumn == null)
            {
                return null;
            }

            var innerAnalytics = pipeline.Analytics[innerColumn.Id].AttributeAnalytics;

            var attributeId = identifiersGenerator.GenerateNaturalHierarchyOrderByAttributeId(hierarchyAnalytics, column, innerColumn);
            var attributeName = identifiersGenerator.GenerateNaturalHierarchyOrderByAttributeName(hierarchyAnalytics, column, innerColumn);

            // The keys and the analytics come from the order-by column, not the level column, so
            // the companion attribute stands for the order-by column's values.
            var attributeKeys = GenerateKeyColumns(pipeline, schema, innerColumn);

            // Uses the same call as the level attribute's id, so this attribute becomes a property
            // of that level.
            var propertyOf = identifiersGenerator.GenerateNaturalHierarchyLevelAttributeId(hierarchyAnalytics, column);

            return CreateAttribute(
                pipeline,
                schema,
                innerColumn,
                innerAnalytics,
                attributeId,
                attributeName,
                attributeKeys,
                propertyOf,
                null,
                AttributeDisplayType.NaturalHierarchyLevel,
                derivedColumnTranslations);
        }

        // The ids and names are wrapped in new instances. The caption comes from the derived
        // column translations and the description from the pipeline's column descriptions, both
        // keyed by the source column id.
        private DimensionAttribute CreateAttribute(
            IPipeline pipeline,
            IPipelineTableSchema schema,
            IColumn column,
            IAttributeAnalytics analytics,
            AttributeId attributeId,
            AttributeName attributeName,
            IReadOnlyList<CColumn> attributeKeys,
            AttributeId propertyOf,
            AttributeId orderByAttribute,
            AttributeDisplayType attributeDisplayType,
            IDerivedColumnTranslations derivedColumnTranslations)
        {
            return new DimensionAttribute(
                new AttributeId(attributeId),
                new AttributeName(attributeName),
                localizedStringGenerator.Generate(derivedColumnTranslations.Get(column.Id)),
                localizedStringGenerator.Generate(pipeline.ColumnDescriptions.Get(column.Id)),
                analytics.OrderBy.ConvertByText<Core.Analytics.OrderBy, CubeModel.OrderBy>(),
                attributeDisplayType.ConvertByText<AttributeDisplayType, CubeModel.AttributeDisplayType>(),
                attributeKeys,
                GenerateNameColumn(pipeline, schema, column, analytics),
                GetValueColumn(pipeline, analytics, column),
                ConvertReportingType(analytics.ReportingType),
                propertyOf,
                orderByAttribute,
                false,
                IsHierarchyOrdered(attributeDisplayType)
            );
        }

        // A value column is produced only when the reporting type is Value; every other reporting
        // type leaves it null.
        private CColumn GetValueColumn(IPipeline pipeline, IAttributeAnalytics columnAttribute, IColumn column)
        {
            if (columnAttribute.ReportingType != ReportingType.Value)
            {
                return null;
            }

            return columnGenerator.Generate(pipeline, column, ColumnType.Attribute);
        }

        // CalendarDateTimeStructure is mapped to Key explicitly. Any other reporting type converts
        // by name, so it must have a matching AttributeType member.
        private static AttributeType ConvertReportingType(ReportingType reportingType)
        {
            switch (reportingType)
            {
                case ReportingType.CalendarDateTimeStructure:
                    return AttributeType.Key;
                default:
                    return reportingType.ConvertByText<ReportingType, AttributeType>();
            }
        }

        // Returns null when the analytics name no PropertyOf column or the reference does not
        // resolve in the schema.
        private AttributeId GetPropertyOfAttributeId(IPipelineTableSchema schema, IAttributeAnalytics analytics)
        {
            var column = analytics.PropertyOf?.Resolve(schema);
            if (column == null)
            {
                return null;
            }

            return identifiersGenerator.GenerateAttributeId(column);
        }

        private AttributeId GetOrderByAttributeId(IPipeline pipeline, IPipelineTableSchema schema, IAttributeAnalytics analytics)
        {
            // The order-by reference is resolved against the given schema, but the primary key
            // column is looked up in pipeline.Schema.
            var column = analytics.OrderByAttribute?.Resolve(schema);
            if (column == null)
            {
                return null;
            }

            var keyColumn = pipeline.Analytics.PrimaryKeyColumnId.Safe(id => pipeline.Schema[id]);
            // The order-by link is dropped when the pipeline has no primary key column, or when
            // the order-by column is that key. For example, if the order-by resolves to the
            // primary key column, the result is null and the attribute has no order-by.
            if (keyColumn == null || keyColumn.Id == column.Id)
            {
                return null;
            }

            return identifiersGenerator.GenerateAttributeId(column);
        }

        /// <summary>
        /// Natural hierarchy displays values of a column directly, so when analytics sets an OrderBy on a
        /// primary key column, the resolved column is the primary key rather than a meaningful user-facing
        /// column. In that case, and when the order-by column is itself a level of the hierarchy, no
        /// order-by column is returned.
        /// </summary>
        private IColumn ResolveNaturalHierarchyOrderByColumn(
            IPipeline pipeline,
            IPipelineTableSchema schema,
            IHierarchyAnalytics hierarchyAnalytics,
            IAttributeAnalytics levelAnalytics)
        {
            var orderByColumn = levelAnalytics.OrderByAttribute?.Resolve(schema);
            if (orderByColumn == null)
            {
                return null;
            }

            // The primary key and the order-by column are compared through their generated
            // attribute ids, not through their column ids.
            var primaryKeyAttributeId = identifiersGenerator.GenerateKeyAttributeId(pipeline);
            if (primaryKeyAttributeId == identifiersGenerator.GenerateAttributeId(orderByColumn))
            {
                return null;
            }

            // A column that is already a level of this hierarchy is rejected, so a level cannot be
            // ordered by another level.
            if (hierarchyAnalytics.Levels.Any(l => l.AttributeId.Equals(orderByColumn.Id)))
            {
                return null;
            }

            return orderByColumn;
        }

        private AttributeId GenerateNaturalHierarchyPropertyOfAttributeId(
            IPipeline pipeline,
            IHierarchyAnalytics hierarchyAnalytics,
            HierarchyLevel level,
            IPipelineTableSchema schema)
        {
            // Takes the level right after the current one. For levels Country, Region, City and a
            // current level of Region, nextLevel is City; for City there is no next level and the
            // result is null.
            var nextLevel = hierarchyAnalytics.Levels
                .AfterFirst(l => l.Id == level.Id)
                .FirstOrDefault();

            if (nextLevel != null)
            {
                var column = schema[nextLevel.AttributeId];
                if (column != null)
                {
                    // If the next level's column is the pipeline's primary key, the link points to
                    // the plain attribute id, not to the natural-hierarchy level id.
                    if (column.Id == pipeline.Analytics.PrimaryKeyColumnId)
                    {
                        return identifiersGenerator.GenerateAttributeId(column);
                    }

                    return identifiersGenerator.GenerateNaturalHierarchyLevelAttributeId(hierarchyAnalytics, column);
                }
            }

            return null;
        }

        // Each key column from the provider is turned into a cube column of type Attribute, and
        // the result is materialized as an array.
        private IReadOnlyList<CColumn> GenerateKeyColumns(IPipeline pipeline, IPipelineTableSchema schema, IColumn column)
        {
            var attributeKeys = keyColumnsProvider.GetAttributeKeyColumns(pipeline, schema, column);
            return attributeKeys.Select(c => columnGenerator.Generate(pipeline, c, ColumnType.Attribute)).ToArray();
        }

        private IReadOnlyList<CColumn> GenerateNaturalHierarchyLevelKeyColumns(
            IPipeline pipeline,
            IPipelineTableSchema schema,
            IHierarchyAnalytics hierarchyAnalytics,
            IColumn column)
        {
            var attributeKeys = GetNaturalHierarchyLevelAttributeKeyColumns(pipeline, schema, hierarchyAnalytics, column);
            return attributeKeys.Select(c => columnGenerator.Generate(pipeline, c, ColumnType.Attribute)).ToArray();
        }

        // Collects the keys of every level before this one, plus this level's own keys, and
        // removes duplicates by column id. For levels Country, Region, City, the City keys are
        // Country's, then Region's, then City's. If levelColumn matches no level, TakeWhile takes
        // every level.
        private IEnumerable<IColumn> GetNaturalHierarchyLevelAttributeKeyColumns(
            IPipeline pipeline,
            IPipelineTableSchema schema,
            IHierarchyAnalytics hierarchyAnalytics,
            IColumn levelColumn)
        {
            return hierarchyAnalytics.Levels
                .TakeWhile(l => !l.AttributeId.Equals(levelColumn.Id))
                .SelectMany(l => AttributeKeysForLevel(pipeline, schema, schema[l.AttributeId]))
                .Concat(AttributeKeysForLevel(pipeline, schema, levelColumn))
                .DistinctBy(c => c.Id);
        }

        // A level whose attribute id resolves to no column adds no keys, instead of failing.
        private IEnumerable<IColumn> AttributeKeysForLevel(IPipeline pipeline, IPipelineTableSchema schema, IColumn column)
        {
            return column == null
                ? Array.Empty<IColumn>()
                : keyColumnsProvider.GetAttributeKeyColumns(pipeline, schema, column);
        }

        // The name column is chosen by attributeNameColumnProvider from the schema, the column and
        // its analytics, and is then generated as an Attribute column.
        private CColumn GenerateNameColumn(IPipeline pipeline, IPipelineTableSchema schema, IColumn column, IAttributeAnalytics analytics)
        {
            var nameColumn = attributeNameColumnProvider.GetNameColumn(schema, column, analytics);
            return columnGenerator.Generate(pipeline, nameColumn, ColumnType.Attribute);
        }

        // Only the NaturalHierarchyStructure display type yields false; every other display type,
        // including NaturalHierarchyLevel, yields true.
        private static bool IsHierarchyOrdered(AttributeDisplayType displayType)
        {
            switch (displayType)
            {
                case AttributeDisplayType.NaturalHierarchyStructure:
                    return false;
                default:
                    return true;
            }
        }
    }
}
