/*
 * Builds the granularity attribute that ties a dimension's key attribute to columns on the measure
 * group side. For each key column of the attribute, it finds the one relationship mapping whose
 * primary-side column matches by name. It then emits a reference to the other column of that
 * mapping, keeping the key columns' order. For resolved reporting relationships, the foreign key
 * is turned into a column of the referencing pipeline. SmartRegularRelationship mappings already
 * carry the column to reference.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Cubes;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.Cube;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.CubeModel;
using CubeModelBuilders = ObmeDor.CubeModelBuilders;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Cubes
{
    [SingleInstance(As = new[] {typeof(IMeasureGroupRegularDimensionPelvazoKeyAttributeGenerator)})]
    internal class MeasureGroupRegularDimensionPelvazoKeyAttributeGenerator :
        IMeasureGroupRegularDimensionPelvazoKeyAttributeGenerator
    {
        private readonly IColumnGenerator             columnGenerator;
        private readonly IAnalysisServicesCubeIdentifiersGenerator identifiersGenerator;
        // Two IColumnGenerator types are held. The cube model builder one turns a pipeline foreign
        // key into a model column; the Analysis Services one turns a model column into a reference
        // data item.
        private readonly CubeModelBuilders.IColumnGenerator        cubeModelColumnGenerator;
        private readonly ICubeModelIdentifiersGenerator            cubeModelIdentifiersGenerator;

        public MeasureGroupRegularDimensionPelvazoKeyAttributeGenerator(
            IColumnGenerator             columnGenerator,
            IAnalysisServicesCubeIdentifiersGenerator identifiersGenerator,
            CubeModelBuilders.IColumnGenerator        cubeModelColumnGenerator,
            ICubeModelIdentifiersGenerator            cubeModelIdentifiersGenerator
            )
        {
            this.columnGenerator = columnGenerator;
            this.identifiersGenerator = identifiersGenerator;
            this.cubeModelColumnGenerator = cubeModelColumnGenerator;
            this.cubeModelIdentifiersGenerator = cubeModelIdentifiersGenerator;
        }

        public MeasureGroupAttribute Generate(IPipeline pipeline, IResolvedReportingRelationship relationship, DimensionAttribute dimensionKeyAttribute)
        {
            return new MeasureGroupAttribute
            {
                AttributeId    = identifiersGenerator.SanitizeDimensionAttributeId(dimensionKeyAttribute.Id),
                AttributeType  = MeasureGroupAttributeType.Granularity,
                KeyColumns     = GetKeyColumns(pipeline, dimensionKeyAttribute.KeyColumns, relationship)
            };
        }

        public MeasureGroupAttribute Generate(SmartRegularRelationship relationship, DimensionAttribute dimensionKeyAttribute)
        {
            return new MeasureGroupAttribute
            {
                AttributeId    = identifiersGenerator.SanitizeDimensionAttributeId(dimensionKeyAttribute.Id),
                AttributeType  = MeasureGroupAttributeType.Granularity,
                KeyColumns     = GetKeyColumns(dimensionKeyAttribute.KeyColumns, relationship)
            };
        }

        // Produces one data item per key column, in key column order. A key column with no
        // matching mapping, or with several, makes Single throw.
        private DataItem[] GetKeyColumns(IPipeline referencingPipeline, IReadOnlyList<CColumn> keyAttributeColumns, IResolvedReportingRelationship relationship)
        {
            return keyAttributeColumns
                .Select(k => FindMatchingMapping(relationship, k))
                .Select(m => GenerateReferenceColumn(referencingPipeline, m))
                .ToArray();
        }

        private DataItem[] GetKeyColumns(IReadOnlyList<CColumn> keyAttributeColumns, SmartRegularRelationship relationship)
        {
            return keyAttributeColumns
                .Select(k => FindMatchingMapping(relationship, k))
                .Select(m => GenerateReferenceColumn(m))
                .ToArray();
        }

        private ResolvedReportingRelationshipMapping FindMatchingMapping(IResolvedReportingRelationship relationship, CColumn column)
        {
            // Matching compares the column name generated from the mapping's primary key with the
            // key column's name.
            return relationship.Mappings.Single(m => cubeModelIdentifiersGenerator.GenerateColumnName(m.PrimaryKey).Equals(column.Name));
        }

        // Each mapping is a (duplicated, referenced) column pair. The referenced column's name is
        // matched against the key column, and the duplicated column is the one that gets
        // referenced.
        private static (CColumn duplicatedColumn, CColumn referencedColumn) FindMatchingMapping(SmartRegularRelationship relationship, CColumn column)
        {
            return relationship.Mappings.Single(m => m.Item2.Name.Equals(column.Name));
        }

        private DataItem GenerateReferenceColumn(IPipeline referencingPipeline, ResolvedReportingRelationshipMapping mapping)
        {
            // The foreign key is first generated as a column of the referencing pipeline, typed
            // Fk, and then wrapped as a reference column.
            return columnGenerator.GenerateReferenceColumn(cubeModelColumnGenerator.Generate(referencingPipeline, mapping.ForeignKey, CubeModelBuilders.ColumnType.Fk));
        }

        private DataItem GenerateReferenceColumn((CColumn duplicatedColumn, CColumn) mapping)
        {
            return columnGenerator.GenerateReferenceColumn(mapping.duplicatedColumn);
        }
    }
}
