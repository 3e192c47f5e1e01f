namespace Pelvazo.ApiUtils;

/// <summary>
/// Imported with <c>using static</c> by files that work with API results; no member of it is called yet.
/// </summary>
public static class Warnings
{
}
