/*
 * Builds reference measure group dimensions, in which a cube dimension reaches the measure group
 * through an intermediate cube dimension. Two overloads handle resolved and smart reference
 * relationships. Both look up the referenced and intermediate dimensions by id in the supplied
 * list, sanitize those ids and the intermediate granularity attribute id, and generate one measure
 * group attribute per attribute of the referenced dimension. Both also add a description
 * annotation when there is text. They differ in where the ids and the description come from, and
 * in materialization: Indirect versus Regular.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Localization;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Cubes;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.Cube;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.CubeModel;
using Pelvazo.Text;
using CubeDimension = ObmeDor.CubeModel.CubeDimension;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Cubes
{
    internal class MeasureGroupReferenceDimensionGenerator : IMeasureGroupReferenceDimensionGenerator
    {
        readonly IAnalysisServicesCubeIdentifiersGenerator m_IdentifiersGenerator;
        readonly ICubeModelIdentifiersGenerator m_CubeModelIdentifiersGenerator;
        readonly IMeasureGroupDimensionPelvazoKeyAttributeGenerator m_DimensionPelvazoKeyAttributeGenerator;
        readonly IMeasureGroupDimensionAttributeGenerator m_DimensionAttributeGenerator;

        public MeasureGroupReferenceDimensionGenerator(
            IAnalysisServicesCubeIdentifiersGenerator identifiersGenerator,
            ICubeModelIdentifiersGenerator cubeModelIdentifiersGenerator,
            IMeasureGroupDimensionPelvazoKeyAttributeGenerator dimensionPelvazoKeyAttributeGenerator,
            IMeasureGroupDimensionAttributeGenerator dimensionAttributeGenerator)
        {
            m_IdentifiersGenerator = identifiersGenerator;
            m_CubeModelIdentifiersGenerator = cubeModelIdentifiersGenerator;
            m_DimensionPelvazoKeyAttributeGenerator = dimensionPelvazoKeyAttributeGenerator;
            m_DimensionAttributeGenerator = dimensionAttributeGenerator;
        }

        public MeasureGroupDimension GenerateReferenceDimension(IPipeline pipeline, ResolvedReferenceRelationship relationship, IReadOnlyList<CubeDimension> cubeDimensions)
        {
            // Falls back to the pipeline's description when the relationship has none; the result
            // can still be blank, which the check further down handles.
            var description = relationship.Description.IsNotEmpty()
                 ? relationship.Description.DefaultCultureValue
                 : pipeline.Description.DefaultCultureValue;

            // First throws if the generated id matches none of the supplied dimensions, so
            // cubeDimensions must already hold both the referenced and the intermediate dimension.
            // If ids are duplicated, the earliest match wins.
            var referencedCubeDimensionId = m_CubeModelIdentifiersGenerator.GenerateCubeDimensionId(relationship);
            var dimension = cubeDimensions.First(cd => cd.Id == referencedCubeDimensionId);

            var intermediateCubeDimensionId = m_CubeModelIdentifiersGenerator.GenerateCubeDimensionId(relationship.IntermediateRelationship);
            var intermediateDimension = cubeDimensions.First(cd => cd.Id == intermediateCubeDimensionId);

            var md = new MeasureGroupDimension(MeasureGroupDimensionType.ReferenceMeasureGroupDimension)
            {
                CubeDimensionId = m_IdentifiersGenerator.SanitizeCubeDimensionId(dimension.Id),
                Attributes = GenerateDimensionAttributes(dimension.Dimension).ToArray(),
                IntermediateCubeDimensionId = m_IdentifiersGenerator.SanitizeCubeDimensionId(intermediateDimension.Id),
                IntermediateGranularityAttributeId = m_IdentifiersGenerator.SanitizeDimensionAttributeId(m_CubeModelIdentifiersGenerator.GenerateIntermediateGranularityAttributeId(relationship)),
                Materialization = "Indirect"
            };

            // Annotations stay unset when the description is empty or only whitespace.
            if (description.IsNotEmptyOrWhiteSpace())
            {
                md.Annotations = new []
                {
                    new Annotation() {Name = "Modeller.Description", Value = new AnnotationValue() {StringValue = description}}
                };
            }

            return md;
        }

        public MeasureGroupDimension GenerateReferenceDimension(SmartReferenceRelationship relationship, IReadOnlyList<CubeDimension> cubeDimensions)
        {
            // Here the ids come straight from the relationship instead of being generated, but the
            // same lookup rule applies: an id with no match makes First throw.
            var referencedCubeDimensionId = relationship.ReferencedCubeDimension;
            var dimension = cubeDimensions.First(cd => cd.Id == referencedCubeDimensionId);

            var intermediateCubeDimensionId = relationship.IntermediateCubeDimension;
            var intermediateDimension = cubeDimensions.First(cd => cd.Id == intermediateCubeDimensionId);

            var md = new MeasureGroupDimension(MeasureGroupDimensionType.ReferenceMeasureGroupDimension)
            {
                CubeDimensionId = m_IdentifiersGenerator.SanitizeCubeDimensionId(dimension.Id),
                Attributes = GenerateDimensionAttributes(dimension.Dimension).ToArray(),
                IntermediateCubeDimensionId = m_IdentifiersGenerator.SanitizeCubeDimensionId(intermediateDimension.Id),
                IntermediateGranularityAttributeId = m_IdentifiersGenerator.SanitizeDimensionAttributeId(m_CubeModelIdentifiersGenerator.GenerateIntermediateGranularityAttributeId(relationship)),
                Materialization = "Regular"
            };

            // The null-conditional check combined with == true treats a missing Description the
            // same as a blank one, and both leave Annotations unset.
            if (relationship.Description?.DefaultValue.IsNotEmptyOrWhiteSpace() == true)
            {
                md.Annotations = new[]
                {
                    new Annotation() {Name = "Modeller.Description", Value = new AnnotationValue() {StringValue = relationship.Description.DefaultValue}}
                };
            }

            return md;
        }

        /// <summary>
        /// Key attributes go to the key attribute generator and all others to the general one. The
        /// order follows the dimension's attributes, and the sequence stays lazy until the callers'
        /// ToArray.
        /// </summary>
        IEnumerable<MeasureGroupAttribute> GenerateDimensionAttributes(IDimension dimension)
        {
            return dimension.Attributes.Select(a => a.IsKey ? m_DimensionPelvazoKeyAttributeGenerator.Generate(a) : m_DimensionAttributeGenerator.Generate(a));
        }
    }
}
