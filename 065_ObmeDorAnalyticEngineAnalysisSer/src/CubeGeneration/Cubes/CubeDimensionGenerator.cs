/*
 * Builds the Analysis Services cube dimension from a model cube dimension. Ids and names pass
 * through the identifiers sanitizer, and each attribute and hierarchy of the underlying dimension
 * goes to its own generator. Caption and description are passed to the translation generator. The
 * attribute and hierarchy generators in this folder are reached through their interfaces from
 * here.
 */
using System.Linq;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Cubes;
using ObmeDor.CubeModel;
using CubeDimension = ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Cubes.CubeDimension;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Cubes
{
    internal class CubeDimensionGenerator : ICubeDimensionGenerator
    {
        private readonly ICubeDimensionAttributeGenerator attributeGenerator;
        private readonly ICubeDimensionHierarchyGenerator hierarchyGenerator;
        private readonly IAnalysisServicesCubeIdentifiersGenerator identifiersGenerator;
        private readonly ITranslationGenerator translationGenerator;

        public CubeDimensionGenerator(
            ICubeDimensionAttributeGenerator attributeGenerator,
            ICubeDimensionHierarchyGenerator hierarchyGenerator,
            IAnalysisServicesCubeIdentifiersGenerator identifiersGenerator,
            ITranslationGenerator translationGenerator)
        {
            this.attributeGenerator = attributeGenerator;
            this.hierarchyGenerator = hierarchyGenerator;
            this.identifiersGenerator = identifiersGenerator;
            this.translationGenerator = translationGenerator;
        }

        /// <summary>
        /// The return type is the Analysis Services CubeDimension alias. The parameter is the model
        /// type with the same simple name, so it is written with the global-qualified name.
        /// </summary>
        public CubeDimension Generate(global::ObmeDor.CubeModel.CubeDimension cubeDimension)
        {
            // Description is null when the model has none. Attributes and hierarchies become
            // arrays in the dimension's own order. Visible stays null for a visible dimension and
            // is set to the string "false" only for a hidden one.
            return new CubeDimension
            {
                Id = identifiersGenerator.SanitizeCubeDimensionId(cubeDimension.Id),
                Name = identifiersGenerator.SanitizeCubeDimensionName(cubeDimension.Name),
                Description = cubeDimension.Description?.DefaultValue,
                DimensionId = identifiersGenerator.SanitizeDimensionId(cubeDimension.Dimension.Id),
                Attributes = cubeDimension.Dimension.Attributes.Select(attributeGenerator.Generate).ToArray(),
                Hierarchies = cubeDimension.Dimension.Hierarchies.Select(hierarchyGenerator.Generate).ToArray(),
                Translations = translationGenerator.GenerateTranslations((CLocalizedString)cubeDimension.Caption, (CLocalizedString)cubeDimension.Description),
                Visible = cubeDimension.Visible ? null : "false"
            };
        }
    }
}
