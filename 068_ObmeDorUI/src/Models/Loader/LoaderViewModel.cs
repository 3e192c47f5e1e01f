/*
 * Base view model for every loader kind. It reports the kind by matching on the loader, offers
 * filter factories that return null unless a subclass overrides them, and builds the key-column
 * view from the loader's key references.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.UI.Models.Loader.Filter;
using ObmeDor.UI.Models.Step;

namespace ObmeDor.UI.Models.Loader;

[UsedInTypeScript]
public abstract class LoaderViewModel
{
  private readonly ILoader loader;

  protected LoaderViewModel(ILoader loader)
  {
    this.loader = loader;
  }

  /// <summary>
  /// Maps each of the six loader kinds to its LoaderType value.
  /// </summary>
  public LoaderType LoaderType =>
    loader.Match(
      dataSourceTableLoader => LoaderType.FromDataSourceTableLoader,
      dataSourceQueryLoader => LoaderType.FromDataSourceQueryLoader,
      dateSettingsLoader => LoaderType.FromDateSettingsLoader,
      dataEntryLoader => LoaderType.FromDataEntryLoader,
      pipelineLoader => LoaderType.FromPipelineLoader,
      warehouseQueryLoader => LoaderType.FromWarehouseQueryLoader);

  public virtual SourceFilterViewModel? CreateFilterSettings() => null;

  public virtual LoaderGlobalDateFilterSettingsViewModel? CreateGlobalDateFilterSettings() =>
    null;

  public KeyColumnsViewModel KeyColumns
  {
    get
    {
      // Additional key references come first and the primary key reference is appended last.
      // NotNull drops null entries, so a loader with no primary key reference still yields its
      // additional keys.
      IEnumerable<ColumnReferenceViewModel> keys =
        loader.AdditionalKeyReferences.Concat([loader.PrimaryKeyColumnReference])
              .NotNull()
              .Select(k => new ColumnReferenceViewModel(k));

      return new KeyColumnsViewModel(loader.PrimaryKeyColumnId, keys);
    }
  }
}
