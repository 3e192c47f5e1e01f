/*
 * Reports whether incremental load timestamp column settings are valid against the source and
 * staging schemas and the key column ids; every argument, and every key in the list, is marked
 * non-null.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    public interface ITimestampColumnSettingsValidator
    {
        bool AreSettingValid(
            [NotNull] IncrementalLoadTimestampColumnSettings columnSettings, [NotNull] IPipelineTableSchema sourceSchema,
            [NotNull] IPipelineTableSchema stagingSchema, [NotNull] [ItemNotNull] IReadOnlyList<ColumnId> keys);
    }
}
