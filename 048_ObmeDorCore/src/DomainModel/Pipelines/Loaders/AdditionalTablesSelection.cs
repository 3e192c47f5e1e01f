using System;
using System.Collections.Generic;
using Pelvazo.DataSource.Api.Common.Schema;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// Which tables besides the primary one a data source table loader unions in: an explicit list, or
/// all other tables of the data source (then the list is not used).
/// </summary>
public record AdditionalTablesSelection(IReadOnlyList<VirtualTableId> ExplicitTableSelection, bool AllOtherTablesSelected)
{
    public static AdditionalTablesSelection Empty { get; } = new(Array.Empty<VirtualTableId>(), false);
}
