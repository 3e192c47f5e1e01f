/*
 * Describes one data entry column by its id, name and data type.
 */
using JetBrains.Annotations;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public record DataEntryColumn(ColumnId Id, [MemberOfHashIdentifyingUserEntity]string ColumnName, DataType DataType);
