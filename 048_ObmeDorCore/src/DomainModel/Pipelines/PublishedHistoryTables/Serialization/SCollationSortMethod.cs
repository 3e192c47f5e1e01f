/*
 * Serialization form of a collation sort method: binary or dictionary.
 */
using Newtonsoft.Json;

namespace ObmeDor.Core.DomainModel.Pipelines.PublishedHistoryTables.Serialization;

internal enum SCollationSortMethod
{
    Binary,
    Dictionary,
}
