using Pelvazo.DataSource.Api.Common.Schema;

namespace Pelvazo.DataSource.DynamicsAx.Api.CompanyColumn
{
  /// <summary>
  /// Decide if a table id matches a table name. Typical use for table lookups such as Journal dimension tables.
  /// </summary>
  public interface IIsCreatedFromTableJudge
  {
    /// <summary>
    /// The answer depends only on the virtual table id, with no table name passed in.
    /// </summary>
    bool IsCreatedFrom(VirtualTableId tableId);
  }
}
