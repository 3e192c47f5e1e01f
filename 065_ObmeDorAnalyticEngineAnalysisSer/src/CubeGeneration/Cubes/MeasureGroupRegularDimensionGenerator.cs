/*
 * Produces the measure group side of a regular dimension relationship. It finds the cube dimension
 * the relationship points to, chooses which of that dimension's attributes the measure group uses,
 * and attaches a description annotation. One entry point takes a pipeline with a resolved
 * reporting relationship and the other takes a SmartRegularRelationship. Key attributes go to the
 * PelvazoKey attribute generator, which binds them to fact-side columns; all other attributes go
 * to the ordinary measure group attribute generator. The supplied cube dimension list must already
 * hold the referenced dimension.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Localization;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Cubes;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.Cube;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.CubeModel;
using CubeDimension = ObmeDor.CubeModel.CubeDimension;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Cubes
{
    [SingleInstance(As = new[] {typeof(IMeasureGroupRegularDimensionGenerator)})]
    internal class MeasureGroupRegularDimensionGenerator : IMeasureGroupRegularDimensionGenerator
    {
        private readonly IMeasureGroupRegularDimensionPelvazoKeyAttributeGenerator dimensionPelvazoKeyAttributeGenerator;
        private readonly ICubeModelIdentifiersGenerator                        cubeModelIdentifiersGenerator;
        private readonly IAnalysisServicesCubeIdentifiersGenerator              identifiersGenerator;
        private readonly IMeasureGroupDimensionAttributeGenerator              dimensionAttributeGenerator;

        public MeasureGroupRegularDimensionGenerator(
            IMeasureGroupRegularDimensionPelvazoKeyAttributeGenerator dimensionPelvazoKeyAttributeGenerator,
            ICubeModelIdentifiersGenerator                        cubeModelIdentifiersGenerator,
            IAnalysisServicesCubeIdentifiersGenerator             identifiersGenerator,
            IMeasureGroupDimensionAttributeGenerator              dimensionAttributeGenerator
            )
        {
            this.dimensionPelvazoKeyAttributeGenerator = dimensionPelvazoKeyAttributeGenerator;
            this.cubeModelIdentifiersGenerator     = cubeModelIdentifiersGenerator;
            this.identifiersGenerator              = identifiersGenerator;
            this.dimensionAttributeGenerator       = dimensionAttributeGenerator;
        }

        // The cube dimension id is derived from the relationship and looked up in cubeDimensions.
        // First throws InvalidOperationException when no dimension has that id, so the list must
        // already contain it.
        public MeasureGroupDimension Generate(IPipeline pipeline, IResolvedReportingRelationship relationship, IReadOnlyList<CubeDimension> cubeDimensions)
        {
            // The relationship's own description wins when it is not empty; otherwise the
            // pipeline's description is used. For example, an empty relationship description on a
            // pipeline described as "Sales orders" yields "Sales orders".
            string description = relationship.Description.IsNotEmpty() ? relationship.Description.DefaultCultureValue : pipeline.Description.DefaultCultureValue;

            CubeDimensionId cubeDimensionId = cubeModelIdentifiersGenerator.GenerateCubeDimensionId(relationship);
            CubeDimension   cubeDimension   = cubeDimensions.First(d => d.Id == cubeDimensionId);

            // ToArray runs the lazy attribute selection once, at this point.
            MeasureGroupDimension dim = new MeasureGroupDimension(MeasureGroupDimensionType.RegularMeasureGroupDimension)
            {
                CubeDimensionId = identifiersGenerator.SanitizeCubeDimensionId(cubeDimension.Id),
                Attributes      = GenerateDimensionAttributes(pipeline, relationship, cubeDimension.Dimension).ToArray()
            };

            // The annotation is added only when the description has visible text. A null, empty or
            // whitespace description leaves Annotations unset.
            if (!string.IsNullOrWhiteSpace(description))
            {
                dim.Annotations = new[]
                {
                    new Annotation
                    {
                        Name  = "Modeller.Description",
                        Value = new AnnotationValue
                        {
                            StringValue = description
                        }
                    }
                };
            }

            return dim;
        }

        // Follows the same flow for a SmartRegularRelationship. The cube dimension id is read
        // straight from the relationship, and the description falls back to null instead of to a
        // pipeline description.
        public MeasureGroupDimension Generate(SmartRegularRelationship relationship, IReadOnlyList<CubeDimension> cubeDimensions)
        {
            string description = relationship.Description?.DefaultValue;

            CubeDimensionId cubeDimensionId = relationship.CubeDimensionId;
            CubeDimension   cubeDimension = cubeDimensions.First(d => d.Id == cubeDimensionId);

            MeasureGroupDimension dim = new MeasureGroupDimension(MeasureGroupDimensionType.RegularMeasureGroupDimension)
            {
                CubeDimensionId = identifiersGenerator.SanitizeCubeDimensionId(cubeDimension.Id),
                Attributes      = GenerateDimensionAttributes(relationship, cubeDimension.Dimension).ToArray()
            };

            if (!string.IsNullOrWhiteSpace(description))
            {
                dim.Annotations = new[]
                {
                    new Annotation
                    {
                        Name  = "Modeller.Description",
                        Value = new AnnotationValue
                        {
                            StringValue = description
                        }
                    }
                };
            }

            return dim;
        }

        // Picks the attribute set by relationship kind. A key relationship uses every dimension
        // attribute; an attribute relationship uses only the target attribute and the attributes
        // that hang from it.
        private IEnumerable<MeasureGroupAttribute> GenerateDimensionAttributes(IPipeline pipeline, IResolvedReportingRelationship relationship, IDimension dimension)
        {
            if (relationship.IsAttributeRelationship == false)
            {
                return GenerateKeyRelationshipDimensionAttributes(pipeline, relationship, dimension);
            }

            return GenerateAttributeRelationshipDimensionAttributes(pipeline, relationship, dimension);
        }

        // Each attribute keeps its place in the dimension. Only those marked IsKey become
        // granularity attributes bound through the relationship; the rest are plain measure group
        // attributes.
        private IEnumerable<MeasureGroupAttribute> GenerateKeyRelationshipDimensionAttributes(IPipeline pipeline, IResolvedReportingRelationship relationship, IDimension dimension)
        {
            return dimension.Attributes.Select(a => a.IsKey ? dimensionPelvazoKeyAttributeGenerator.Generate(pipeline, relationship, a) : dimensionAttributeGenerator.Generate(a));
        }

        private IEnumerable<MeasureGroupAttribute> GenerateAttributeRelationshipDimensionAttributes(IPipeline pipeline, IResolvedReportingRelationship relationship, IDimension dimension)
        {
            // The target attribute is the one whose id is generated from the primary key of the
            // first mapping; later mappings play no part in picking it. First throws if there are
            // no mappings or if the dimension lacks that attribute.
            AttributeId         targetAttributeId = cubeModelIdentifiersGenerator.GenerateAttributeId(relationship.Mappings.First().PrimaryKey);
            DimensionAttribute  targetAttribute   = dimension.Attributes.First(a => a.Id == targetAttributeId);

            // The target comes first and is made a granularity attribute even when it is not the
            // dimension key.
            List<MeasureGroupAttribute> attributes = new List<MeasureGroupAttribute>
            {
                dimensionPelvazoKeyAttributeGenerator.Generate(pipeline, relationship, targetAttribute),
            };

            // Attributes that cannot be reached from the target through PropertyOf are left out of
            // the measure group.
            attributes.AddRange(FindAccessibleAttributes(targetAttribute, dimension.Attributes).Select(dimensionAttributeGenerator.Generate).ToList());

            return attributes;
        }

        // Recursively collects every attribute whose PropertyOf chain leads to the target. Direct
        // properties come first, then the descendants of each in turn. For example, with A and B
        // properties of target K and C a property of A, the result is A, B, C.
        private static IEnumerable<DimensionAttribute> FindAccessibleAttributes(DimensionAttribute targetAttribute, IReadOnlyList<DimensionAttribute> dimensionAttributes)
        {
            List<DimensionAttribute> result = dimensionAttributes.Where(a => a.PropertyOf == targetAttribute.Id).ToList();

            List<DimensionAttribute> dependents = new List<DimensionAttribute>();
            dependents.AddRange(result);
            dependents.AddRange(result.SelectMany(a => FindAccessibleAttributes(a, dimensionAttributes)));

            return dependents;
        }

        // A SmartRegularRelationship has no attribute-relationship branch. Every attribute is
        // used, and key attributes are bound through the relationship's column pairs.
        private IEnumerable<MeasureGroupAttribute> GenerateDimensionAttributes(SmartRegularRelationship relationship, IDimension dimension)
        {
            return dimension.Attributes.Select(a => a.IsKey ? dimensionPelvazoKeyAttributeGenerator.Generate(relationship, a) : dimensionAttributeGenerator.Generate(a));
        }
    }
}
