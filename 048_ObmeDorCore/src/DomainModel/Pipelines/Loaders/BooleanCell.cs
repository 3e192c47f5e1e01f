/*
 * Data-entry cell carrying a Boolean value, compared by value as a record.
 */
using System;

#nullable enable

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public record BooleanCell(Boolean Value) : DataEntryCell;
