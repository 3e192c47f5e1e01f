/*
 * Holds a set of source-table view models and a flag saying whether the source schema they came
 * from is fresh.
 */
using System.Collections.Generic;

namespace ObmeDor.UI.Models.DataSource {
  public class DataSourceSchemaViewModel {
    public DataSourceSchemaViewModel(
      IEnumerable<SourceTableViewModel> tables,
      bool isFresh
    ) {
      Tables = tables;
      IsFresh = isFresh;
    }

    public IEnumerable<SourceTableViewModel> Tables {
      get;
    }

    public bool IsFresh {
      get;
    }
  }
}
