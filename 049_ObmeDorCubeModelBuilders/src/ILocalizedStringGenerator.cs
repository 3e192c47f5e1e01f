/*
 * Declares a contract converting a localizable string into a cube localized string.
 */
using GarmeFen.Core.Localization;
using ObmeDor.CubeModel;

namespace ObmeDor.CubeModelBuilders
{
    public interface ILocalizedStringGenerator
    {
        CLocalizedString Generate(ILocalizableString localizableString);
    }
}
