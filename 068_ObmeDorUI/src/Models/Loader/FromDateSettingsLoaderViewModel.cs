using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.IncrementalLoad;
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models.Loader;

/// <summary>
/// The loader editor model of a date pipeline: its date settings and global date filter settings
/// (nested, so a property name such as "DateSettings.FirstDay" reaches them), and the incremental
/// types the loader keeps itself, as the pipeline loader's model does.
/// </summary>
[UsedInTypeScript]
public class FromDateSettingsLoaderViewModel : LoaderViewModel
{
    private readonly IFromDateSettingsLoader loader;

    public FromDateSettingsLoaderViewModel(IPipeline<IFromDateSettingsLoader> pipeline,
        DateSettingsViewModelFactory dateSettingsViewModelFactory,
        GlobalDateFilterSettingsViewModelFactory globalDateFilterSettingsViewModelFactory)
        : base(pipeline.Loader)
    {
        loader = pipeline.Loader;
        DateSettings = dateSettingsViewModelFactory.Build(pipeline);
        GlobalDateFilterSettings = globalDateFilterSettingsViewModelFactory.Build(loader.GlobalDateFilterSettings);
    }

    public DateSettingsViewModel DateSettings { get; }

    public GlobalDateFilterSettingsViewModel GlobalDateFilterSettings { get; }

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
