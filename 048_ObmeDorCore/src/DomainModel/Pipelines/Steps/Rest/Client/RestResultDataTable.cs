/*
 * Pairs a schema list, each entry either a result input or output, with asynchronously streamed
 * rows.
 */
using System.Collections.Generic;
using OneOf;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest.Client;

public record RestResultDataTable(
    IReadOnlyList<OneOf<RestResultInput,RestResultOutput>> Schema,
    IAsyncEnumerable<IDataRow> Data);
