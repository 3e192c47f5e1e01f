/*
 * Data-entry cell holding a string value, compared by value as a record.
 */
using System;

#nullable enable

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public record IncompatibleCell(String Value) : DataEntryCell;
