/*
 * Read-only view of a data source's default and quick incremental load types, read from the data
 * source on every access so it always reflects current values.
 */
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.Models.Loader;

public class ReadOnlyWarehouseAndCubeIncrementalSettingsViewModel
{
  private readonly IConfiguredDataSource dataSource;

  public ReadOnlyWarehouseAndCubeIncrementalSettingsViewModel(IConfiguredDataSource dataSource)
  {
    this.dataSource = dataSource;
  }

  public IncrementalLoadType DefaultIncrementalType => dataSource.DefaultIncrementalType;
  public IncrementalLoadType QuickIncrementalType => dataSource.QuickIncrementalType;
}
