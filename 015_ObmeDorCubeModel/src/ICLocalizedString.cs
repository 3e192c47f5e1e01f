using System.Collections.Generic;

namespace ObmeDor.CubeModel;

/// <summary>
/// A caption or description: its default text and its translations by culture
/// (what CLocalizedString holds; cube dimensions and measure groups are typed with it).
/// </summary>
public interface ICLocalizedString
{
    string DefaultValue { get; }
    IReadOnlyDictionary<CCultureName, CTranslation> Translations { get; }
}
