using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.IncrementalLoad;
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models.Loader;

/// <summary>
/// The loader editor model of a pipeline loaded by a query on the warehouse. Like the pipeline
/// loader, it keeps its incremental types on the loader itself.
/// </summary>
[UsedInTypeScript]
public class FromWarehouseQueryLoaderViewModel : LoaderViewModel
{
  private readonly IFromWarehouseQueryLoader loader;

  public FromWarehouseQueryLoaderViewModel(IFromWarehouseQueryLoader loader)
    : base(loader)
  {
    this.loader = loader;
  }

  public IncrementalLoadType DefaultIncrementalType
  {
    get => loader.DefaultIncrementalType;
    set => loader.DefaultIncrementalType = value;
  }

  public IncrementalLoadType QuickIncrementalType
  {
    get => loader.QuickIncrementalType;
    set => loader.QuickIncrementalType = value;
  }
}
