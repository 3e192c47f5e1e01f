/*
 * Groups a REST step's input and output descriptions into two read-only lists.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;

public record RestSchema(
   IReadOnlyList<RestInput> InputColumns,
   IReadOnlyList<RestOutput> OutputColumns);
