/*
 * Reports whether a partition configuration is valid against the source and staging schemas and
 * the key column ids; every argument, and every key in the list, is marked non-null.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    public interface IPartitioningSettingsValidator
    {
        bool AreSettingValid([NotNull] PartitionConfiguration configuration, [NotNull] IPipelineTableSchema sourceSchema,
            [NotNull] IPipelineTableSchema stagingSchema, [NotNull] [ItemNotNull] IReadOnlyList<ColumnId> keys);
    }
}
