
/*
 * A LoaderInfo subtype with one date-filter flag; Match routes it to dateSettingsLoader.
 */
namespace ObmeDor.UI.Resources;

public class FromDateSettingsLoaderInfo : LoaderInfo
{
    public bool HasGlobalDateFilterEnabled { get; set; }
}
