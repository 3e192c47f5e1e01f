using System.Collections.Generic;
using Pelvazo.DataSource.Api.Common.Schema;

namespace ObmeDor.Core.Source;

/// <summary>
/// A source table a model reads and the columns it selects from it.
/// </summary>
public record TableAndColumns(VirtualTableId TableId, IReadOnlyList<SourceSchemaColumn> Columns);
