/*
 * Produces one measure group per pipeline that has measure groups enabled, in the order the
 * pipelines are given. Each group carries identifiers from the identifier generator, module names,
 * a localized caption and description, and its measures. The column measures come from the measure
 * generator, followed by a single count measure when the pipeline enables counting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.CubeModel;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.CubeModelBuilders
{
	public class MeasureGroupsProvider : IMeasureGroupsProvider
	{
		private readonly ICubeModelIdentifiersGenerator identifiersGenerator;
		private readonly IPipelineModulesProvider pipelineModulesProvider;
		private readonly ILocalizedStringGenerator localizedStringGenerator;
		private readonly IMeasureGenerator measureGenerator;
		private readonly IDerivedColumnTranslationsFactory derivedColumnTranslationsFactory;

		public MeasureGroupsProvider(
			ICubeModelIdentifiersGenerator identifiersGenerator,
			IPipelineModulesProvider pipelineModulesProvider,
			ILocalizedStringGenerator localizedStringGenerator,
			IMeasureGenerator measureGenerator,
			IDerivedColumnTranslationsFactory derivedColumnTranslationsFactory)
		{
			this.identifiersGenerator = identifiersGenerator;
			this.pipelineModulesProvider = pipelineModulesProvider;
			this.localizedStringGenerator = localizedStringGenerator;
			this.measureGenerator = measureGenerator;
			this.derivedColumnTranslationsFactory = derivedColumnTranslationsFactory;
		}

		/// <summary>
		/// Takes every pipeline of the model and the model's bare-display-name setting for
		/// measures.
		/// </summary>
		public IReadOnlyList<MeasureGroup> MeasureGroups(IReadOnlyModel model)
		{
			return MeasureGroups(
				model.AllPipelines,
				model.UseBareDisplayNamesForMeasures());
		}

		public IReadOnlyList<MeasureGroup> MeasureGroups(
			IReadOnlyList<IPipeline> pipelines,
			bool useBareDisplayNamesForMeasures)
		{
			return pipelines
				.Where(p => p.Analytics.MeasureGroupEnabled)
				.Select(p => new MeasureGroup(
					Pipeline: p,
					TableId: this.identifiersGenerator.GenerateTableId(p),
					Id: this.identifiersGenerator.GenerateMeasureGroupId(p),
					Name: this.identifiersGenerator.GenerateMeasureGroupName(p),
					Modules: this.pipelineModulesProvider.Modules(p.Id)?.Select(m=> new ModuleName((string)m)).ToArray() ?? Array.Empty<ModuleName>(),
					Caption: this.localizedStringGenerator.Generate(p.DerivedPipelineName.Display),
					Description: this.localizedStringGenerator.Generate(p.Description),
					Measures: this.Measures(
						p,
						useBareDisplayNamesForMeasures)))
				.ToArray();
		}

		/// <summary>
		/// Translations are created once per pipeline and reused for every column measure in it.
		/// </summary>
		private IReadOnlyList<ICubeMeasure> Measures(IPipeline pipeline, bool useBareDisplayNamesForMeasures)
		{
			var derivedColumnTranslations = this.derivedColumnTranslationsFactory.Create(pipeline);
			var pipelineSchema = pipeline.Schema;
			// The column measures are produced lazily and only materialized by ToArray on
			// whichever path is returned.
			var columnMeasures = pipeline.Measures(pipelineSchema)
				.Select(m => this.measureGenerator.GenerateColumnMeasure(pipeline, m, derivedColumnTranslations, useBareDisplayNamesForMeasures));

			if (!pipeline.Analytics.CountMeasureEnabled)
			{
				return columnMeasures.ToArray();
			}

			// The count measure always comes last, after all column measures.
			return columnMeasures
				.Append(this.measureGenerator.GenerateCountMeasure(pipeline, pipelineSchema))
				.ToArray();
		}
	}
}
