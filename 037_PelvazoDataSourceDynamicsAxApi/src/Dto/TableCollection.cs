using System.Collections.Generic;

namespace Pelvazo.DataSource.DynamicsAx.Api.Dto;

/// <summary>
/// A named table collection and the ids of the tables it holds.
/// </summary>
public record TableCollection(string Name, IEnumerable<int> TableIds);
