/*
 * Exposes a loader that reads from another pipeline: the source pipeline's id and name, plus
 * default and quick incremental types that are read from and written straight to the loader.
 */
using System;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.IncrementalLoad;
using Pelvazo.Primitives;

namespace ObmeDor.UI.Models.Loader;

[UsedInTypeScript]
public class FromPipelineLoaderViewModel : LoaderViewModel
{
  private readonly IFromPipelineLoader loader;

  public FromPipelineLoaderViewModel(IFromPipelineLoader loader)
    : base(loader)
  {
    this.loader = loader;
  }

  /// <summary>
  /// When SourcePipeline is null, this getter yields Guid.Empty as no id.
  /// </summary>
  public Guid SourcePipelineId => loader.SourcePipeline == null ? Guid.Empty : (Guid)(TypedGuid)loader.SourcePipeline.Id;

  /// <summary>
  /// Null when no source pipeline is set, matching the Guid.Empty that SourcePipelineId returns in
  /// that case.
  /// </summary>
  public string? SourcePipelineName => loader.SourcePipeline?.Name;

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
