/*
 * Lists serialized primitive data types, from boolean through binary.
 */
using Newtonsoft.Json;

namespace ObmeDor.Core.DomainModel.Pipelines.PublishedHistoryTables.Serialization;

internal enum SPrimitiveType
{
    Boolean,
    Integer,
    Numeric,
    String,
    Date,
    DateTime,
    Binary
}
