/*
 * Hydrated lookup transform settings: per-column lookup settings, listed and found by column id,
 * removal by lookup column id, and the pipeline references they depend on.
 */
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.Relational;
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings
{
    public interface IHydratedLookupTransformSettings
    {
        IEnumerable<IPipelineReference> Dependencies { get; }

        IReadOnlyList<IHydratedLookupSettings> ColumnSettings { get; }

        IHydratedLookupSettings GetColumnSettings(ColumnId columnId);

        void RemoveSettings(ColumnId lookupColumnId);
    }
}
