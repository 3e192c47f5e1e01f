/*
 * Hydrated calculation transform settings: a list of per-column settings found by column id, with
 * a generic lookup that returns them as a chosen subtype. It also removes settings by column id
 * and lists the pipeline references they depend on. Adding takes stored ICalculationSettings
 * rather than hydrated settings.
 */
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.Relational;
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings
{
    public interface IHydratedCalculationTransformSettings
    {
        IEnumerable<IPipelineReference> Dependencies { get; }

        IReadOnlyList<IHydratedCalculationSettings> ColumnSettings { get; }

        IHydratedCalculationSettings GetColumnSettings(ColumnId columnId);
        T GetColumnSettings<T>(ColumnId columnId) where T : IHydratedCalculationSettings;

        void AddSettings(ICalculationSettings state);

        void RemoveSettings(ColumnId columnId);
    }
}
