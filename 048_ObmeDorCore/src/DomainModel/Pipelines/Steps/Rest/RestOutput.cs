/*
 * Record for one REST step output: its name, data type, JSON path string and the configuration of
 * the column it creates.
 */
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;

public record RestOutput(
   string Name,
   DataType DataType,
   string JsonPath,
   RestOutputColumnConfiguration CreatedColumn);
