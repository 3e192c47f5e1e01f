/*
 * Builds a complete Analysis Services cube description from a read-only model, its security roles
 * and a cube configuration. Generate asks the two providers for the model's cube dimensions and
 * measure groups once. It then hands those same collections to the dimension, measure group,
 * permission and modules-summary generators, so each part of the cube is derived from one set.
 * Identifiers, translations, caching and the data source view binding come from injected
 * generators. The constructor only stores dependencies, and Generate writes no fields, so no state
 * is kept between calls.
 */
using System.Linq;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.JsonSerialization;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Dimensions;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Security;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Cubes;
using ObmeDor.CubeModelBuilders;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Security;
using ObmeDor.CubeModel;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Cubes
{
    internal class CubeGenerator : ICubeGenerator
    {
        private readonly ICubeDimensionGenerator cubeDimensionsGenerator;
        private readonly IMeasureGroupGenerator measureGroupGenerator;
        private readonly IProactiveCachingGenerator proactiveCachingGenerator;
        private readonly ITranslationGenerator translationGenerator;
        private readonly IAnalysisServicesCubeIdentifiersGenerator identifiersGenerator;
        private readonly ICubePermissionGenerator cubeSecurityGenerator;
        private readonly ICubeDimensionsProvider cubeDimensionsProvider;
        private readonly IMeasureGroupsProvider measureGroupsProvider;
        private readonly ICubeModulesSummaryGenerator cubeModulesSummaryGenerator;
        private readonly ILocalizedStringGenerator localizedStringGenerator;

        public CubeGenerator(ICubeDimensionGenerator cubeDimensionsGenerator,
                             IMeasureGroupGenerator measureGroupGenerator,
                             IProactiveCachingGenerator proactiveCachingGenerator,
                             ITranslationGenerator translationGenerator,
                             IAnalysisServicesCubeIdentifiersGenerator identifiersGenerator,
                             ICubePermissionGenerator cubeSecurityGenerator,
                             ICubeDimensionsProvider cubeDimensionsProvider,
                             IMeasureGroupsProvider measureGroupsProvider,
                             ICubeModulesSummaryGenerator cubeModulesSummaryGenerator,
                             ILocalizedStringGenerator localizedStringGenerator)
        {
            this.cubeDimensionsGenerator = cubeDimensionsGenerator;
            this.measureGroupGenerator = measureGroupGenerator;
            this.proactiveCachingGenerator = proactiveCachingGenerator;
            this.translationGenerator = translationGenerator;
            this.identifiersGenerator = identifiersGenerator;
            this.cubeSecurityGenerator = cubeSecurityGenerator;
            this.cubeDimensionsProvider = cubeDimensionsProvider;
            this.measureGroupsProvider = measureGroupsProvider;
            this.cubeModulesSummaryGenerator = cubeModulesSummaryGenerator;
            this.localizedStringGenerator = localizedStringGenerator;
        }

        /// <summary>
        /// Creates and fills a new Cube and returns it, only reading the model. Any exception from
        /// a provider or generator propagates, so no partly filled cube is returned.
        /// </summary>
        public Cube Generate(IReadOnlyModel model, ModelSecurity security, ICubeConfiguration cubeConfiguration)
        {
            // Both collections are fetched before the cube is built and reused below. Measure
            // groups, permissions and the modules summary receive this same cubeDimensions, so
            // they refer to the dimensions the cube itself declares.
            var cubeDimensions = cubeDimensionsProvider.CubeDimensions(model);
            var measureGroups = measureGroupsProvider.MeasureGroups(model);

            var cube = new Cube();

            cube.Id = identifiersGenerator.GenerateCubeId();
            cube.Name = identifiersGenerator.GenerateCubeName(model);
            // The description keeps only the default-culture text. The display name and the
            // description in every culture go to the translation generator instead.
            cube.Description = model.Description.DefaultCultureValue;
            cube.Translations = translationGenerator.GenerateTranslations(
                localizedStringGenerator.Generate(model.Name.Display),
                localizedStringGenerator.Generate(model.Description));
            cube.Language = 1033;
            cube.Dimensions = cubeDimensions.Select(cubeDimensionsGenerator.Generate).ToArray();
            // Each measure group is generated against the full dimension list and the cube
            // configuration, not only its own dimensions.
            cube.MeasureGroups = measureGroups.Select(m => measureGroupGenerator.Generate(m, cubeDimensions, cubeConfiguration)).ToArray();
            // The cube reads from a data source view whose id also comes from
            // identifiersGenerator.
            cube.Source = new Binding(BindingType.DataSourceViewBinding)
            {
                DataSourceViewId = identifiersGenerator.GenerateDataSourceViewId()
            };
            cube.StorageMode = cubeConfiguration.StorageMode;
            cube.ProactiveCaching = proactiveCachingGenerator.Generate();
            // Roles are sorted by Id before generation, so the order of the permission array
            // depends only on role ids, not on the order in which security.Roles yields them. An
            // empty role list gives an empty array.
            cube.CubePermissions = security.Roles.OrderBy(r => r.Id).Select(r => cubeSecurityGenerator.Generate(r, cubeDimensions)).ToArray();
            // Two annotations are attached: a modules summary built from the same dimensions and
            // measure groups, and the model's time zone id. Each is converted to a string with
            // PelvazoToCleanJson.
            cube.Annotations =
            [
                new()
                {
                    Name = AnnotationNames.ModulesAnnotationName,
                    Value = new AnnotationValue { StringValue = cubeModulesSummaryGenerator.Generate(cubeDimensions, measureGroups).PelvazoToCleanJson() }
                },
                new()
                {
                    Name = AnnotationNames.TimeZoneAnnotationName,
                    Value = new AnnotationValue { StringValue = model.TimeZoneId.PelvazoToCleanJson() }
                }
            ];
            cube.ScriptErrorHandlingMode = ScriptErrorHandlingMode.IgnoreAll;

            return cube;
        }
    }
}
