/*
 * Creates column translation view models from a pipeline's column descriptions, either one per
 * stored translation entry or one for a given column id. It is registered as a single shared
 * instance and holds no state between calls.
 */
using ObmeDor.UI.Models.Pipeline;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.UI.Models.Step
{
	[SingleInstance(As = new[] { typeof(IColumnTranslationViewModelFactory) })]
	public class ColumnTranslationViewModelFactory : IColumnTranslationViewModelFactory
	{
		public IEnumerable<ColumnTranslationViewModel> CreateAllColumnDescriptionViewModels(IPipeline pipeline)
		{
			// Lazy: each pass builds new view models over the translations as they are at that
			// moment.
			return pipeline.ColumnDescriptions.Translations
				.Select(t => new ColumnTranslationViewModel(t.Key, t.Value));
		}

		public ColumnTranslationViewModel CreateColumnDescriptionViewModel(Core.Relational.ColumnId columnId, IPipeline pipeline)
		{
			return new ColumnTranslationViewModel(columnId, pipeline.ColumnDescriptions.Get(columnId));
		}
	}
}
