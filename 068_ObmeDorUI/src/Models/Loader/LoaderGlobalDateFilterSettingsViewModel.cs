/*
 * View model over a loader's global date filter settings, reading and writing them through its
 * properties.
 */
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using ObmeDor.Core.Relational;
using Pelvazo.Text;
using Pelvazo.Attributes;
namespace ObmeDor.UI.Models.Loader;

/// <summary>
///     This type is treated as an interface by TypeScript
/// </summary>
[UsedInTypeScript]
public class LoaderGlobalDateFilterSettingsViewModel
{
    private LoaderGlobalDateFilterSettings globalDateFilterSettings;

    public LoaderGlobalDateFilterSettingsViewModel(LoaderGlobalDateFilterSettings loaderGlobalDateFilterSettings)
    {
        globalDateFilterSettings = loaderGlobalDateFilterSettings;
    }

    public bool IsEnabled
    {
        get => globalDateFilterSettings.IsEnabled;
        set => globalDateFilterSettings.IsEnabled = value;
    }

    public bool DeriveFromRelationships
    {
        get => globalDateFilterSettings.DeriveFromRelationships;
        set
        {
            globalDateFilterSettings.DeriveFromRelationships = value;

            // Deriving the date from relationships makes an explicit date column meaningless, so
            // turning it on clears the column. Turning it off does not bring the earlier column
            // back.
            if (value)
            {
                globalDateFilterSettings.DateColumn = null;
            }
        }
    }

    public string? DateColumnId
    {
        get => globalDateFilterSettings?.DateColumn?.Value;
        // A null or empty id clears the column; any other text becomes a ColumnId.
        set => globalDateFilterSettings.DateColumn = value.IsNullOrEmpty() ? null : new ColumnId(value);
    }
}
