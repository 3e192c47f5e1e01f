/*
 * Source tables with their virtual table ids, lookup by id and a membership test.
 */
using System.Collections.Generic;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.Source;

namespace ObmeDor.Core;

public interface ISourceTables
{
  IReadOnlyList<ISourceTable> Tables { get; }
  IReadOnlyList<VirtualTableId> TableIds { get; }
  ISourceTable GetTable(VirtualTableId tableId);
  bool ContainsTable(VirtualTableId tableId);
}
