using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.CubeModel;
using Pelvazo.Utilities;

namespace ObmeDor.CubeModelBuilders
{
	/// <summary>
	/// Builds a pipeline's dimension: the key attribute (marked as key), one attribute per enabled
	/// non-key column, the level and order-by attributes of natural hierarchies, and the
	/// hierarchies the hierarchy provider gives for the pipeline. Schema and translations are
	/// fetched once and shared by the attribute and hierarchy generators.
	/// </summary>
	[SingleInstance(As = new[] { typeof(IDimensionGenerator) })]
	public class DimensionGenerator : IDimensionGenerator
	{
		private readonly ICubeModelIdentifiersGenerator _identifiersGenerator;
		private readonly IDimensionKeyAttributeGenerator _keyAttributeGenerator;
		private readonly IDimensionAttributeGenerator _attributeGenerator;
		private readonly IDimensionHierarchyGenerator _hierarchyGenerator;
		private readonly IDimensionHierarchyProvider _hierarchyProvider;
		private readonly IDerivedColumnTranslationsFactory _derivedColumnTranslationsFactory;
		private readonly ILocalizedStringGenerator _localizedStringGenerator;

		public DimensionGenerator(
			ICubeModelIdentifiersGenerator identifiersGenerator,
			IDimensionKeyAttributeGenerator keyAttributeGenerator,
			IDimensionAttributeGenerator attributeGenerator,
			IDimensionHierarchyGenerator hierarchyGenerator,
			IDimensionHierarchyProvider hierarchyProvider,
			IDerivedColumnTranslationsFactory derivedColumnTranslationsFactory,
			ILocalizedStringGenerator localizedStringGenerator)
		{
			_identifiersGenerator = identifiersGenerator;
			_keyAttributeGenerator = keyAttributeGenerator;
			_attributeGenerator = attributeGenerator;
			_hierarchyGenerator = hierarchyGenerator;
			_hierarchyProvider = hierarchyProvider;
			_derivedColumnTranslationsFactory = derivedColumnTranslationsFactory;
			_localizedStringGenerator = localizedStringGenerator;
		}

		public Dimension Generate(IReadOnlyModel model, IPipeline pipeline)
		{
			var schema = pipeline.Schema;
			var translations = _derivedColumnTranslationsFactory.Create(pipeline);
			var hierarchies = _hierarchyProvider.GetHierarchies(pipeline, schema);

			var attributes = new List<DimensionAttribute>();
			var keyAttribute = _keyAttributeGenerator.Generate(pipeline, schema, translations);
			if (keyAttribute != null)
			{
				attributes.Add(keyAttribute with { IsKey = true });
			}

			attributes.AddRange(pipeline.GetAllNonKeyAttributes(schema)
				.Select(c => _attributeGenerator.Generate(pipeline, schema, c, c.AttributeAnalytics, translations)));

			// Natural hierarchies get their own level attributes; the key column's level stays on
			// the key attribute (as the level generator refers to it).
			foreach (var hierarchy in hierarchies.Where(h => h.ForceNatural))
			{
				foreach (var level in hierarchy.Levels.Where(l => !l.AttributeId.Equals(pipeline.Analytics.PrimaryKeyColumnId)))
				{
					attributes.Add(_attributeGenerator.GenerateNaturalHierarchyLevelAttribute(pipeline, schema, hierarchy, level, translations));
					attributes.Add(_attributeGenerator.GenerateNaturalHierarchyOrderByAttribute(pipeline, schema, hierarchy, level, translations));
				}
			}

			return new Dimension(
				_identifiersGenerator.GenerateDimensionId(pipeline),
				_identifiersGenerator.GenerateDimensionName(pipeline),
				_localizedStringGenerator.Generate(pipeline.DerivedPipelineName.Display),
				_localizedStringGenerator.Generate(pipeline.Description),
				pipeline.Analytics.DimensionType.ConvertByText<ObmeDor.Core.Analytics.AnalyticsDimensionType, ObmeDor.CubeModel.AnalyticsDimensionType>(),
				attributes.NotNull().ToArray(),
				hierarchies.Select(h => _hierarchyGenerator.Generate(pipeline, schema, h, translations)).ToArray());
		}
	}
}
