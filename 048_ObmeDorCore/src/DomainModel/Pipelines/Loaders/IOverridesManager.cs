/*
 * Stores and retrieves per-column loader update options, keyed by column id, through paired set
 * and get calls.
 */
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IOverridesManager
{
    void SetOverride(ColumnId columnId, LoaderColumnUpdateOptions options);

    LoaderColumnUpdateOptions GetOverride(ColumnId columnId);
}
