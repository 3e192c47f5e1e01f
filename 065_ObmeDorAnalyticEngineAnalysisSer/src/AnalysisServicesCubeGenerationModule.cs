/*
 * Records the cube generation services on the container builder when the module loads. The
 * registrations fall into groups: translation and culture helpers, cube and measure-group
 * generators, dimension generators, data source view generators, canonicalizers and processing
 * services, then the XMLA merger and its step mergers. Nothing is built here; each line only tells
 * the builder which concrete type to supply for a service.
 */
using ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Cubes;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Dimensions;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Dsv;
using ObmeDor.AnalyticEngine.AnalysisServices.Merging;
using ObmeDor.Core.Analytics;
using Pelvazo.DependencyInjection;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    /// <summary>
    /// Registers the multidimensional cube generators and XMLA mergers that carry no registration attribute (the
    /// modeller plug-in loads this module next to the cube model builders'). Each is registered under the interface
    /// it implements; the mergers by their own type, which AnalysisServicesXmlaMerger takes in its order.
    /// </summary>
    public class AnalysisServicesCubeGenerationModule : Module
    {
        /// <summary>
        /// Every call names a concrete type and sets no lifetime and no arguments, so the builder's
        /// defaults apply to all of them alike.
        /// </summary>
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterType<AlterGeneratorBuilder>().As<IAlterGeneratorBuilder>();
            builder.RegisterType<AnalysisServicesCubeCompositeKeyCapabilitiesProvider>().As<ICubeCompositeKeyCapabilitiesProvider>();
            builder.RegisterType<AttributeTranslationGenerator>().As<IAttributeTranslationGenerator>();
            builder.RegisterType<CanMapNeutralTranslationsToDominantCulture>().As<ICanMapNeutralTranslationsToDominantCulture>();
            builder.RegisterType<DominantSubCultureProvider>().As<IDominantSubCultureProvider>();
            builder.RegisterType<TranslationGenerator>().As<ITranslationGenerator>();

            // The namespace prefix here and on the lines below fixes which imported namespace's
            // type is meant. Dropping it can make the name ambiguous or bind it to another type.
            builder.RegisterType<CubeGeneration.Cubes.CubeDimensionGenerator>().As<ICubeDimensionGenerator>();
            builder.RegisterType<CubeGenerator>().As<ICubeGenerator>();
            builder.RegisterType<CubeModulesSummaryGenerator>().As<ICubeModulesSummaryGenerator>();
            // The interface is qualified too, so only a consumer asking for
            // CubeGeneration.Cubes.IMeasureGenerator receives this generator.
            builder.RegisterType<CubeGeneration.Cubes.MeasureGenerator>().As<CubeGeneration.Cubes.IMeasureGenerator>();
            builder.RegisterType<MeasureGroupGenerator>().As<IMeasureGroupGenerator>();
            builder.RegisterType<MeasureGroupManyToManyDimensionGenerator>().As<IMeasureGroupManyToManyDimensionGenerator>();
            builder.RegisterType<MeasureGroupReferenceDimensionGenerator>().As<IMeasureGroupReferenceDimensionGenerator>();
            builder.RegisterType<PartitionGenerator>().As<IPartitionGenerator>();

            builder.RegisterType<AttributeRelationshipGenerator>().As<IAttributeRelationshipGenerator>();
            builder.RegisterType<CubeGeneration.Dimensions.DimensionAttributeGenerator>().As<CubeGeneration.Dimensions.IDimensionAttributeGenerator>();
            builder.RegisterType<CubeGeneration.Dimensions.DimensionGenerator>().As<CubeGeneration.Dimensions.IDimensionGenerator>();
            builder.RegisterType<CubeGeneration.Dimensions.DimensionHierarchyGenerator>().As<CubeGeneration.Dimensions.IDimensionHierarchyGenerator>();
            builder.RegisterType<CubeGeneration.Dimensions.DimensionHierarchyLevelGenerator>().As<CubeGeneration.Dimensions.IDimensionHierarchyLevelGenerator>();
            builder.RegisterType<DimensionSourceGenerator>().As<IDimensionSourceGenerator>();

            builder.RegisterType<DataSourceViewGenerator>().As<IDataSourceViewGenerator>();
            builder.RegisterType<DataSourceViewSchemaGenerator>().As<IDataSourceViewSchemaGenerator>();
            builder.RegisterType<DataSourceViewXsSchemaGenerator>().As<IDataSourceViewXsSchemaGenerator>();
            // Registered only as itself, so a consumer must depend on the class
            // DsvCalculationsProvider, not on an interface.
            builder.RegisterType<DsvCalculationsProvider>().AsSelf();

            builder.RegisterType<CubeDimensionCanonicalizer>().As<ICubeDimensionCanonicalizer>();
            builder.RegisterType<DimensionCanonicalizer>().As<IDimensionCanonicalizer>();
            builder.RegisterType<MeasureGroupCanonicalizer>().As<IMeasureGroupCanonicalizer>();
            builder.RegisterType<CubeObjectComparer>().As<ICubeObjectComparer>();
            builder.RegisterType<CubePublishModelVersionRetriever>().As<ICubePublishModelVersionRetriever>();
            builder.RegisterType<AnalysisServicesCubeProcessorFactory>().As<IAnalysisServicesCubeProcessorFactory>();

            // The cube processor takes the merger through IAnalysisServicesXmlaMerger. The step
            // mergers after it can be resolved only by class, so removing one of their lines
            // leaves anything that takes that class unresolvable.
            builder.RegisterType<AnalysisServicesXmlaMerger>().As<IAnalysisServicesXmlaMerger>();
            builder.RegisterType<MdxScriptsXmlMerger>().AsSelf();
            builder.RegisterType<ActionsXmlMerger>().AsSelf();
            builder.RegisterType<SecurityXmlMerger>().AsSelf();
            builder.RegisterType<MiningStructuresXmlMerger>().AsSelf();
            builder.RegisterType<PartitionsAndAggregationsXmlMerger>().AsSelf();
            builder.RegisterType<DatabaseLocationXmlMerger>().AsSelf();
            builder.RegisterType<RetainDatabaseId>().AsSelf();
        }
    }
}
