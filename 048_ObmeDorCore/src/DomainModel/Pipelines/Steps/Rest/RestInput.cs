/*
 * Record pairing a REST step input's name and data type with the relational column it reads from.
 */
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;

public record RestInput(
   string Name,
   DataType DataType,
   IColumn SourceColumn);
