/*
 * Creates column translation view models for a pipeline, either for every column at once or for a
 * single column picked by its id.
 */
using ObmeDor.UI.Models.Step;
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;

namespace ObmeDor.UI.Models.Pipeline
{
    public interface IColumnTranslationViewModelFactory
    {
        IEnumerable<ColumnTranslationViewModel> CreateAllColumnDescriptionViewModels(IPipeline pipeline);

        ColumnTranslationViewModel CreateColumnDescriptionViewModel(ColumnId columnId, IPipeline pipeline);
    }
}
