/*
 * Builds a server dimension from a model dimension. Ids and names are sanitized, and attributes
 * and hierarchies go through their own generators. The source binding, error configuration and
 * proactive caching come from generators that take no input from the dimension. Language and a
 * visible unknown member named Unknown are fixed values. Storage mode comes from the cube
 * configuration, and the string-store level comes from the caller's flag.
 */
using System.Linq;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dimensions;
using ObmeDor.Core.Analytics;
using Pelvazo.JsonSerialization;
using GarmeFen.Core.Resources.DataSources;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Dimensions;

using CubeModel = ObmeDor.CubeModel;
using AnalyticsDimensionType = ObmeDor.CubeModel.AnalyticsDimensionType;

internal class DimensionGenerator : IDimensionGenerator
{
    private readonly IDimensionSourceGenerator sourceGenerator;
    private readonly IErrorConfigurationGenerator errorConfigurationGenerator;
    private readonly IDimensionAttributeGenerator attributeGenerator;
    private readonly IDimensionHierarchyGenerator hierarchyGenerator;

    private readonly IProactiveCachingGenerator proactiveCachingGenerator;
    private readonly ITranslationGenerator translationGenerator;
    private readonly IAnalysisServicesCubeIdentifiersGenerator identifiersGenerator;

    public DimensionGenerator(IDimensionSourceGenerator sourceGenerator,
        IErrorConfigurationGenerator errorConfigurationGenerator, IDimensionAttributeGenerator attributeGenerator,
        IDimensionHierarchyGenerator hierarchyGenerator,
        IProactiveCachingGenerator proactiveCachingGenerator,
        ITranslationGenerator translationGenerator, IAnalysisServicesCubeIdentifiersGenerator identifiersGenerator)
    {
        this.sourceGenerator = sourceGenerator;
        this.errorConfigurationGenerator = errorConfigurationGenerator;
        this.attributeGenerator = attributeGenerator;
        this.hierarchyGenerator = hierarchyGenerator;
        this.proactiveCachingGenerator = proactiveCachingGenerator;
        this.translationGenerator = translationGenerator;
        this.identifiersGenerator = identifiersGenerator;
    }

    public Dimension Generate(CubeModel.Dimension dimension, ICubeConfiguration cubeConfiguration, bool largeStringStoresSupported)
    {
        // Each attribute receives the dimension's full attribute list so its sibling relationships
        // can be found. The string-store compatibility level depends only on the caller's flag,
        // not on the dimension.
        return new Dimension
        {
            Id = identifiersGenerator.SanitizeDimensionId(dimension.Id),
            Name = identifiersGenerator.SanitizeDimensionName(dimension.Name),
            Description = dimension.Description?.DefaultValue,
            Language = 1033,
            UnknownMemberName = "Unknown",
            UnknownMember = UnknownMemberVisibility.Visible,
            Source = sourceGenerator.Generate(),
            ErrorConfiguration = errorConfigurationGenerator.Generate(),
            Attributes = dimension.Attributes.Select(a => attributeGenerator.Generate(a, dimension.Attributes)).ToArray(),
            Hierarchies =
                dimension.Hierarchies.Select(h => hierarchyGenerator.Generate(h)).ToArray(),
            ProactiveCaching = proactiveCachingGenerator.Generate(),
            StorageMode = cubeConfiguration.StorageMode,
            DimensionType = GetDimensionType(dimension.DimensionType),
            Translations = translationGenerator.GenerateTranslations(dimension.Caption, dimension.Description),
            StringStoresCompatibilityLevel = largeStringStoresSupported
                ? 1100
                : 0,
            Annotations = GenerateAnnotations(dimension),
        };
    }

    /// <summary>
    /// Returns null when the dimension has no link attributes.
    /// </summary>
    private static Annotation[] GenerateAnnotations(CubeModel.Dimension dimension)
    {
        if (!dimension.LinkAttributes.Any())
            return null;
        // A single annotation carries all link attributes, serialized to JSON under the
        // link-attribute annotation name.
        return new[]
        {
            new Annotation
            {
                Name = AnnotationNames.LinkAttributeAnnotationName,
                Value = new AnnotationValue { StringValue = dimension.LinkAttributes.PelvazoToCleanJson() }
            }
        };
    }

    private static DimensionType GetDimensionType(AnalyticsDimensionType dimensionType)
    {
        // Only Regular maps to Regular. Any other model dimension type becomes Time, and an
        // unexpected value raises no error.
        switch (dimensionType)
        {
            case AnalyticsDimensionType.Regular: return DimensionType.Regular;
            default: return DimensionType.Time;
        }
    }
}
