/*
 * Declares choosing a preferred company column from candidate names and testing single names.
 */
using System.Collections.Generic;

namespace Pelvazo.DataSource.DynamicsAx.Api.CompanyColumn
{
  public interface ICompanyColumnProvider
  {

    string SelectBestCandidate(IReadOnlyList<string> columnNames);

    bool IsCompanyColumn(string columnName);
  }
}
