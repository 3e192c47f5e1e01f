/*
 * Collects a pipeline's dimension hierarchies: first the explicitly defined hierarchies that are
 * enabled, then a generated two-level hierarchy for each enabled attribute whose display type is
 * Hierarchy. Each generated hierarchy has the attribute as its first level and the primary key as
 * its second. It gets an ID and a name built from the pipeline and the column, and translations
 * taken from the derived-column translations made once per call.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Localization;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;


namespace ObmeDor.Core.Analytics.CubeModel
{
	[SingleInstance(As = [typeof(IDimensionHierarchyProvider)])]
	public class DimensionHierarchyProvider : IDimensionHierarchyProvider
	{
		private readonly IDerivedColumnTranslationsFactory _derivedColumnTranslationsFactory;

		public DimensionHierarchyProvider(IDerivedColumnTranslationsFactory derivedColumnTranslationsFactory)
		{
			_derivedColumnTranslationsFactory = derivedColumnTranslationsFactory;
		}

		public IReadOnlyList<IHierarchyAnalytics> GetHierarchies(IPipeline pipeline, IPipelineTableSchema pipelineSchema)
		{
			var hierachies = new List<IHierarchyAnalytics>();
			hierachies.AddRange(pipeline.Hierarchies());
			hierachies.AddRange(GetAttributeDisplayTypeHierarchies(pipeline, pipelineSchema,
				_derivedColumnTranslationsFactory.Create(pipeline)));
			// Copying into the list runs the lazy generator once, and the wrapper stops callers
			// from changing the result.
			return new ReadOnlyCollection<IHierarchyAnalytics>(hierachies);
		}


		private static IEnumerable<IHierarchyAnalytics> GetAttributeDisplayTypeHierarchies(IPipeline pipeline,
			IPipelineTableSchema pipelineSchema, IDerivedColumnTranslations derivedColumnTranslations)
		{
			ColumnId primaryKeyColumn = pipeline.Analytics.PrimaryKeyColumnId;

			// Without a primary key, no generated hierarchies are produced, but the explicit ones
			// are still returned.
			if (primaryKeyColumn == null)
			{
				yield break;
			}

			foreach (var column in pipeline.HierarchyAttributes(pipelineSchema))
			{
				var hierarchyAnalytics =
					new HierarchyAnalytics(GenerateHierarchyId(pipeline, column),
						GetHierarchyName(pipeline, column), derivedColumnTranslations.Get(column.Id));
				// The attribute is the first level and the primary key the second, so each
				// attribute member groups the key members beneath it.
				hierarchyAnalytics.SetLevels(new ReadOnlyCollection<HierarchyLevel>(new[] {
					new HierarchyLevel(column.Id),
					new HierarchyLevel(primaryKeyColumn)
				}));
				yield return hierarchyAnalytics;
			}
		}

		private static HierarchyId GenerateHierarchyId(IPipeline pipeline, IColumnWithAnalytics column)
		{
			// A pipeline ID of "P1" and a column ID value of "C7" give "P1;C7", which is unique
			// per pipeline and column.
			return new HierarchyId($"{pipeline.Id};{column.Id.Value}");
		}

		private static LocalizableString GetHierarchyName(IPipeline pipeline, IColumn column)
		{
			// The pipeline's derived database name and the column's database name are joined by a
			// space, for example "Sales Region".
			return new LocalizableString($"{pipeline.DerivedPipelineName.Database} {column.Name.Database}");
		}
	}
}
