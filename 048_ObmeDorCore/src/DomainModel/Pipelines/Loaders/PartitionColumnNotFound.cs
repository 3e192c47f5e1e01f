/*
 * Signals that a partition column could not be resolved by name.
 */
using System;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
	public class PartitionColumnNotFound(string columnName) : Exception($"Could not find partition column {columnName}");
}
