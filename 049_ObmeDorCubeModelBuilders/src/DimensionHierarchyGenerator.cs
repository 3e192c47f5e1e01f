/*
 * Builds a cube-model hierarchy from a hierarchy's analytics definition. The identifiers generator
 * supplies the id and name, the caption and description are localized, and each level is handed to
 * the level generator. Levels keep the order of the analytics definition. The injected
 * collaborators are the only state, and every call works only from its arguments.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Localization;
using Pelvazo.Collections;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.CubeModel;

namespace ObmeDor.CubeModelBuilders
{
	/// <summary>
	/// Registered with Autofac as one shared instance under IDimensionHierarchyGenerator, so the
	/// same object serves every call.
	/// </summary>
	[SingleInstance(As = new[] { typeof(IDimensionHierarchyGenerator) })]
	public class DimensionHierarchyGenerator : IDimensionHierarchyGenerator
	{
		private readonly ICubeModelIdentifiersGenerator _identifiersGenerator;
		private readonly IDimensionHierarchyLevelGenerator _dimensionHierarchyLevelGenerator;
		private readonly ILocalizedStringGenerator _localizedStringGenerator;

		public DimensionHierarchyGenerator(
			ICubeModelIdentifiersGenerator identifiersGenerator,
			IDimensionHierarchyLevelGenerator dimensionHierarchyLevelGenerator,
			ILocalizedStringGenerator localizedStringGenerator
		)
		{
			_identifiersGenerator = identifiersGenerator;
			_dimensionHierarchyLevelGenerator = dimensionHierarchyLevelGenerator;
			_localizedStringGenerator = localizedStringGenerator;
		}

		// The pipeline, schema and translations are not used for the hierarchy itself. They are
		// passed straight through to level generation.
		public CHierarchy Generate(
			IPipeline pipeline,
			IPipelineTableSchema pipelineSchema,
			IHierarchyAnalytics hierarchy,
			IDerivedColumnTranslations derivedColumnTranslations
		) =>
			new CHierarchy(
				_identifiersGenerator.GenerateHierarchyId(hierarchy),
				_identifiersGenerator.GenerateHierarchyName(hierarchy),
				_localizedStringGenerator.Generate(GenerateCaption(hierarchy)),
				_localizedStringGenerator.Generate(hierarchy.Description),
				GenerateLevels(
					pipeline,
					pipelineSchema,
					hierarchy,
					derivedColumnTranslations
				)
			);

		// HierarchyAttributeName takes precedence as the caption when it is set. If it is null,
		// the hierarchy's Name is used instead.
		private static LocalizableString GenerateCaption(IHierarchyAnalytics hierarchy) =>  
			hierarchy.HierarchyAttributeName ?? hierarchy.Name;
		

		// GenerateLevel returns null for a level whose attribute column is not in the schema.
		// Every result goes through NotNull before ToArray.
		private CHierarchyLevel[] GenerateLevels(
			IPipeline pipeline,
			IPipelineTableSchema pipelineSchema,
			IHierarchyAnalytics hierarchyAnalytics,
			IDerivedColumnTranslations derivedColumnTranslations
		) => hierarchyAnalytics.Levels
			.Select(
				l => _dimensionHierarchyLevelGenerator.GenerateLevel(
					pipeline, 
					pipelineSchema,
					hierarchyAnalytics, 
					l, 
					derivedColumnTranslations
				)
			)
			.NotNull()
			.ToArray();
	}
}
