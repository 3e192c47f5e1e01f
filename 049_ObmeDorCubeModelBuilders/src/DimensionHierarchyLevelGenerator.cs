/*
 * Turns one hierarchy level into a cube-model level by looking up its attribute column in the
 * pipeline schema. A level with no column there yields null. Otherwise the hierarchy's
 * ForceNatural flag, together with whether the column is the pipeline's primary key, picks which
 * kind of attribute id the level gets. Both kinds then go through one shared builder for name,
 * caption and description.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;
using ObmeDor.CubeModel;

namespace ObmeDor.CubeModelBuilders
{
	[SingleInstance(As = new[] { typeof(IDimensionHierarchyLevelGenerator) })]
	public class DimensionHierarchyLevelGenerator : IDimensionHierarchyLevelGenerator
	{
		private readonly ICubeModelIdentifiersGenerator _identifiersGenerator;
		private readonly ILocalizedStringGenerator _localizedStringGenerator;

		public DimensionHierarchyLevelGenerator(
			ICubeModelIdentifiersGenerator identifiersGenerator,
			ILocalizedStringGenerator localizedStringGenerator
		)
		{
			_identifiersGenerator = identifiersGenerator;
			_localizedStringGenerator = localizedStringGenerator;
		}

		public CHierarchyLevel GenerateLevel(
			IPipeline pipeline,
			IPipelineTableSchema pipelineSchema,
			IHierarchyAnalytics hierarchyAnalytics,
			HierarchyLevel level,
			IDerivedColumnTranslations derivedColumnTranslations
		)
		{
			// The null check below covers a level whose attribute id has no column in this schema.
			IColumn levelColumn = pipelineSchema[level.AttributeId];

			if (levelColumn == null)
			{
				// Returning here keeps a missing column away from the builders below, which
				// dereference column.Id.
				return null;
			}

			// With ForceNatural true and the level column being the primary key, the regular id is
			// used. With ForceNatural true and any other column, the natural-hierarchy id is used.
			// With ForceNatural false, the regular id is always used.
			return hierarchyAnalytics.ForceNatural && !LevelIsKeyAttribute(levelColumn, pipeline)
				? GenerateNaturalHierarchyLevel(
					pipeline,
					hierarchyAnalytics,
					levelColumn,
					derivedColumnTranslations
				)
				: GenerateRegularLevel(pipeline, levelColumn, derivedColumnTranslations);
		}

		private CHierarchyLevel GenerateNaturalHierarchyLevel(
			IPipeline pipeline,
			IHierarchyAnalytics hierarchyAnalytics,
			IColumn column,
			IDerivedColumnTranslations derivedColumnTranslations
		) => Generate(
			pipeline,
			_identifiersGenerator.GenerateNaturalHierarchyLevelAttributeId(hierarchyAnalytics, column),
			column,
			derivedColumnTranslations
		);
		
		private CHierarchyLevel GenerateRegularLevel(
			IPipeline pipeline,
			IColumn column,
			IDerivedColumnTranslations derivedColumnTranslations
		) => Generate(
			pipeline,
			_identifiersGenerator.GenerateAttributeId(column),
			column,
			derivedColumnTranslations
		);
		
		// Only the attribute id differs between the natural and regular paths. The level name,
		// caption and description are derived from the column alone.
		private CHierarchyLevel Generate(
			IPipeline pipeline,
			AttributeId attributeId, 
			IColumn column,
			IDerivedColumnTranslations derivedColumnTranslations
		)
		{
			// The caption comes from the derived column translations and the description from the
			// pipeline's column descriptions, both looked up by the same column id.
			var hierarchyCaption = derivedColumnTranslations.Get(column.Id);
			var hierarchyDescription = pipeline.ColumnDescriptions.Get(column.Id);
			
			return new CHierarchyLevel(
				attributeId,
				_identifiersGenerator.GenerateHierarchyLevelName(column),
				_localizedStringGenerator.Generate(hierarchyCaption),
				_localizedStringGenerator.Generate(hierarchyDescription)
			);
		}

		// Compares the level column with the primary key column recorded in the pipeline
		// analytics, by column id.
		private static bool LevelIsKeyAttribute(IColumn levelColumn, IPipeline pipeline) =>
			levelColumn.Id == pipeline.Analytics.PrimaryKeyColumnId;
	}
}
